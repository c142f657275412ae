// Stand-in for the vendor platform's IHighlighting: a problem or note shown in a document.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IHighlighting
  {
    string ToolTip { get; }
    string ErrorStripeToolTip { get; }
    DocumentRange CalculateRange();
  }
}
