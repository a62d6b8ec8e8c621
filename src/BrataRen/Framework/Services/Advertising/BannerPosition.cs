/*
 * Seven banner anchor positions: three top, one centered, three bottom.
 */
namespace BrataRen.Framework.Services.Advertising {
  public enum BannerPosition {
    TopLeft,
    TopCenter,
    TopRight,
    Centered,
    BottomLeft,
    BottomCenter,
    BottomRight
  }
}
