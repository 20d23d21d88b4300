/*
 * Extends ShowOptions with a gamerSid property that is marked obsolete.
 */
using System;

namespace UnityEngine.Advertisements.Optional
{
	public class ShowOptionsExtended : ShowOptions
	{
		[Obsolete("Please use gamerSid on ShowOptions instead of ShowOptionsExtended")]
		public string gamerSid{ get; set; }
		public ShowOptionsExtended ()
		{
		}
	}
}
