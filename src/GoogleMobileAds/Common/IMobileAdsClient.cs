namespace GoogleMobileAds.Common {
	// IMobileAdsClient defines an interface for the core of the GoogleMobileAds
	// plugin that is shared across the platforms.
	public interface IMobileAdsClient {
		// Initializes the Google Mobile ads Unity plugin.
		void Initialize(string appId);

		// Sets the global app volume on which video playback volume will be applied.
		void SetApplicationVolume(float volume);

		// Mutes or unmutes all video content.
		void SetApplicationMuted(bool muted);

		// Sets whether app should be paused and audio stopped on app
		// entering background or not. Defaults to true if unset.
		void SetiOSAppPauseOnBackground(bool pause);
	}
}
