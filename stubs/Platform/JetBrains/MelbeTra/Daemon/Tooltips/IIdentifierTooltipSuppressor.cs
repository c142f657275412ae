// Stand-in for the vendor platform's IIdentifierTooltipSuppressor: whether the tooltip of an identifier is left out.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Daemon.Tooltips
{
  public interface IIdentifierTooltipSuppressor
  {
    bool ShouldSuppress(DocumentRange range);
  }
}
