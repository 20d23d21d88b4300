// Stands in for Unity Ads, an ad service: no ad network is reached here, so Show only prints
// that an ad was shown.
using System;

namespace UnityEngine.Advertisements {

	public class ShowOptions {
		public string gamerSid { get; set; }
	}

	public static class Advertisement {
		public static void Show () { Console.WriteLine("An ad was shown"); }
	}
}
