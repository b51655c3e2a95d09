/*
 * Placement choices for a banner ad, stored as the integers 0 to 6.
 */
namespace GoogleMobileAds.Api {
	// Banner ad positions.
	public enum AdPosition {
		Top = 0,
		Bottom = 1,
		TopLeft = 2,
		TopRight = 3,
		BottomLeft = 4,
		BottomRight = 5,
		Center = 6
	}
}
