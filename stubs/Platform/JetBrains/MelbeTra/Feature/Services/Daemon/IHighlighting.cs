// Stand-in for the vendor platform's IHighlighting: a result of the analysis of a document: its
// range and tooltips.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IHighlighting
  {
    string ToolTip { get; }
    string ErrorStripeToolTip { get; }
    bool IsValid() => true;
    DocumentRange CalculateRange();
  }
}
