// Stand-in for the vendor platform's helpers of highlighters: the highlighting a highlighter shows (its user data).
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public static class HighlighterHighlightingEx
  {
    public static IHighlighting GetHighlighting(this IHighlighter highlighter) => highlighter.UserData as IHighlighting;

    /// <summary>The highlighting of the highlighter if it is a T, else null.</summary>
    public static T GetHighlighting<T>(this IHighlighter highlighter) where T : class => highlighter.UserData as T;
  }
}
