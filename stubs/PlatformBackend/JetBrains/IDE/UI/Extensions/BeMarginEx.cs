// Stand-in for the vendor platform's margins around a control of the IDE's user interface: the
// stand-in draws nothing, so the control stays as it is.
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeMarginEx
  {
    public static T WithMargin<T>(this T control, BeMargins margins) where T : BeControl => control;
  }
}
