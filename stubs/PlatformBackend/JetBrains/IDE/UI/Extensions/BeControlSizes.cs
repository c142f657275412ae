// Stand-in for the vendor platform's sizes of the IDE's controls: a size of a width and a height.
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeControlSizes
  {
    public static BeControlSizeFixed GetSize(BeControlSizeType width, BeControlSizeType height) => new BeControlSizeFixed(width, height);
  }
}
