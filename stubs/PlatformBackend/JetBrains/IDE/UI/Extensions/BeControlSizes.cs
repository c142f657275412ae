// Stand-in for the vendor platform's sizes of the IDE's controls: a size of a width and a height.
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeControlSizes
  {
    public static BeControlSizeFixed GetSize(BeControlSizeType width, BeControlSizeType height) => new BeControlSizeFixed(width, height);

    /// <summary>A size of the width, the height fitting the content.</summary>
    public static BeControlSizeFixed GetSize(BeControlSizeType width) => GetSize(width, BeControlSizeType.FIT_TO_CONTENT);

    /// <summary>A size of the width and height in pixels (-1: the IDE chooses), which the IDE measures.</summary>
    public static BeControlSizeFixed GetCustomSize(int width, int height) =>
      new BeControlSizeFixed(BeControlSizeType.FIT_TO_CONTENT, BeControlSizeType.FIT_TO_CONTENT);
  }
}
