// Stands in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): an ad request, made by its Builder.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
