namespace GoogleMobileAds.Api {
	/// <summary>
	/// Only one kind is defined, with value 0.
	/// </summary>
	public enum NativeAdType {
		/// Custom native ad format with asset components defined by the ad creator.
		CustomTemplate = 0
	}
}
