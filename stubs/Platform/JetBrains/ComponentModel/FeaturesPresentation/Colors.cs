// Stand-in for the vendor platform's colors of its features' presentation: the background of a
// notification.
using JetBrains.Util.Media;

namespace JetBrains.ComponentModel.FeaturesPresentation
{
  public static class Colors
  {
    public static JetRgbaColor NotificationColor => JetRgbaColors.LightYellow;
  }
}
