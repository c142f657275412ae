// Stand-in for the vendor platform's background colors of the IDE's controls: the stand-in draws
// none, so the control stays as it is.
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util.Media;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeColorEx
  {
    public static T WithColor<T>(this T control, JetRgbaColor color, Lifetime lifetime) where T : BeControl => control;
  }
}
