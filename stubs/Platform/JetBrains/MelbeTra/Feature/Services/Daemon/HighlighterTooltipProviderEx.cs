// Stand-in for the vendor platform's lookup of the tooltip provider of a highlighting's highlighter.
// The stand-in's highlighters register no provider of their own: the highlighting's own tooltips show.
using JetBrains.ProjectModel;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public static class HighlighterTooltipProviderEx
  {
    public static IHighlighterTooltipProvider GetHighlighterTooltipProvider(this IHighlighting highlighting, ISolution solution) => null;
  }
}
