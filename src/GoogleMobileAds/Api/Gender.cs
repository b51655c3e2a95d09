namespace GoogleMobileAds.Api {
  // Demographic gender types.
  public enum Gender {
    /// <summary>
    /// Explicit values keep each gender's number fixed if members move.
    /// </summary>
    Unknown = 0,
    Male = 1,
    Female = 2
  }
}
