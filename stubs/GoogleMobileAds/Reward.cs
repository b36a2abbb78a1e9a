// Stands in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): the reward a watched video grants.
using System;

namespace GoogleMobileAds.Api
{
	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}
}
