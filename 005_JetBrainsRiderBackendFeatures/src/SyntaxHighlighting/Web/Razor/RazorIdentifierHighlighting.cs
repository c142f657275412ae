/*
 * Highlighting that paints a fixed document range with an attribute ID chosen by the caller; the
 * Razor processor uses it for tag-helper names. It has INFO severity, an empty tooltip, and no
 * error-stripe tooltip or statistics key. Identifier tooltips come from the Razor tooltip
 * provider.
 */
using JetBrains.Application.I18n;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Daemon;
using JetBrains.MelbeTra.Daemon.SyntaxHighlighting;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Razor
{
  [StaticSeverityHighlighting(Severity.INFO, typeof(MelbeTraSyntaxHighlighting.MelbeTraSyntaxHighlightings), OverlapResolve = OverlapResolveKind.NONE, ShowToolTipInStatusBar = false)]
  [DaemonTooltipProvider(typeof(RazorIdentifierTooltipProvider))]
  public class RazorIdentifierHighlighting : ICustomAttributeIdHighlighting
  {
    private readonly DocumentRange myRange;
    
    public string ToolTip { get; } = "".NON_LOCALIZABLE();
    public RazorIdentifierHighlighting(string attributeId, DocumentRange range)
    {
      AttributeId = attributeId;
      myRange = range;
    }

    public string AttributeId { get; }
    
    public string ErrorStripeToolTip => null;
    public DocumentRange CalculateRange() => myRange;

    public int? GetStatisticsKey() => null;
  }
}
