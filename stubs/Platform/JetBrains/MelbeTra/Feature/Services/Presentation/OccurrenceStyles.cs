// Stand-in for the vendor platform's OccurrenceStyles: the text styles of found occurrences.
using JetBrains.Application;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.Presentation
{
  [ShellComponent]
  public class OccurrenceStyles
  {
    public TextStyle Default { get; } = TextStyle.Default;
  }
}
