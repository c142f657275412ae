// Stand-in for the vendor platform's BeStyleExtensions: the style of the IDE's controls (their
// margins, drawn by the IDE).
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeStyleExtensions
  {
    public static T WithMargin<T>(T control, BeMargins margins) where T : BeControl => control;
  }
}
