// Stand-in for the vendor platform's RiderMarkupUtils: whether a markup may stay suppressed longer
// than the IDE waits by default.
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  public static class RiderMarkupUtils
  {
    private static readonly Key<object> ourLongSuppressionKey = new Key<object>("LongSuppressionAllowed");

    public static void AllowLongSuppression(IDocumentMarkup markup) => markup.PutData(ourLongSuppressionKey, true);
    public static void DisallowLongSuppression(IDocumentMarkup markup) => markup.PutData(ourLongSuppressionKey, null);
    public static bool IsLongSuppressionAllowed(IDocumentMarkup markup) => markup.GetData(ourLongSuppressionKey) != null;

    /// <summary>A highlighter for a message: its id, attribute id and range.</summary>
    public static string PrettyPrint(IHighlighter highlighter) => $"#{highlighter.Id} {highlighter.AttributeId} {highlighter.Range}";
  }
}
