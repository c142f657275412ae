// Stand-in for the vendor platform's InternalActionsMenu: the menu of the actions for the product's
// own developers.
namespace JetBrains.Application.UI.Actions.InternalMenu
{
  public sealed class InternalActionsMenu
  {
  }
}
