/// <summary>
/// Banner positions in the same order as BannerPosition, so their numeric values line up.
/// </summary>
public enum MoPubAdPosition
{
  TopLeft,
  TopCenter,
  TopRight,
  Centered,
  BottomLeft,
  BottomCenter,
  BottomRight
}
