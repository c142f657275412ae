// Stand-in for the vendor platform's ICleanupOnSelectionAction: an action of the cleanup menu that
// cleans up the selection, with its icon.
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Intentions.ContextActions.Cleanup
{
  public interface ICleanupOnSelectionAction
  {
    IconId GetIconId();
  }
}
