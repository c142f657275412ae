// Stand-in for the vendor platform's INeedMainThreadToUpdateAction: an action that the IDE updates
// on its main thread.
namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu
{
  public interface INeedMainThreadToUpdateAction
  {
  }
}
