/*
 * Defines an informational highlighting that marks a Razor code block range under one fixed
 * attribute id. Its abstract base passes the attribute id and range to the syntax highlighting
 * base with a null second argument, and reports one fixed frontend severity.
 */
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Daemon.SyntaxHighlighting;
using JetBrains.MelbeTra.Feature.Services.Daemon;

#nullable disable
namespace JetBrains.Rider.Backend.Features.Highlightings
{
    [StaticSeverityHighlighting(Severity.INFO, typeof (MelbeTraSyntaxHighlightings), OverlapResolve = OverlapResolveKind.NONE, ShowToolTipInStatusBar = false)]
    public sealed class RazorCodeBlockHighlighting : RiderBackgroundHighlighting
    {
        public RazorCodeBlockHighlighting(DocumentRange range)
            : base("MelbeTra Razor Code Block", range)
        {
        }
    }
    
    public abstract class RiderBackgroundHighlighting : MelbeTraSyntaxHighlighting, ICustomFrontendSeverityHighlighting, IHighlighting
    {
        protected RiderBackgroundHighlighting(string attributeId, DocumentRange range)
            : base(attributeId, null, range)
        {
        }

        /// <summary>
        /// Not virtual, so every subclass reports this same frontend severity string.
        /// </summary>
        public string FrontendSeverity => "INJECTED_FRAGMENT_SYNTAX";
    }
}
