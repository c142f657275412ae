// Stand-in for the vendor platform's CodeInsightsHighlighting: a code insight of a declaration: its
// range, texts, provider, element and icon.
using System.Collections.Generic;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Daemon.CodeInsights
{
  public class CodeInsightsHighlighting : IHighlighting
  {
    public CodeInsightsHighlighting(DocumentRange range, string lenText, string tooltipText, string moreText, ICodeInsightsProvider provider,
      IDeclaredElement declaredElement, IconModel icon, IReadOnlyList<string> extraActions)
    {
      Range = range;
      LenText = lenText;
      ToolTip = tooltipText;
      MoreText = moreText;
      Provider = provider;
      DeclaredElement = declaredElement;
      Icon = icon;
      ExtraActions = extraActions ?? new string[0];
    }

    public DocumentRange Range { get; }
    public string LenText { get; }
    public string ToolTip { get; }
    public string ErrorStripeToolTip => ToolTip;
    public string MoreText { get; }
    public ICodeInsightsProvider Provider { get; }
    public IDeclaredElement DeclaredElement { get; }
    public IconModel Icon { get; }
    public IReadOnlyList<string> ExtraActions { get; }
    public bool IsValid() => Range.IsValid() && (DeclaredElement == null || DeclaredElement.IsValid());
    public DocumentRange CalculateRange() => Range;
  }
}
