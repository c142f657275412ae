// Stand-in for the vendor platform's OccurrenceStyles: the text styles of found occurrences.
using JetBrains.Application;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.Presentation
{
  [ShellComponent]
  public class OccurrenceStyles
  {
    public TextStyle Default { get; } = TextStyle.Default;

    /// <summary>The color of the code around an occurrence.</summary>
    public static readonly JetBrains.Util.Media.JetRgbaColor ContextColor = new JetBrains.Util.Media.JetRgbaColor(96, 96, 96);
  }
}
