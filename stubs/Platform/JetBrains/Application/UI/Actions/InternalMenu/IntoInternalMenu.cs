// Stand-in for the vendor platform's IntoInternalMenu: the place of an action group in the menu of
// the actions for the product's own developers.
namespace JetBrains.Application.UI.Actions.InternalMenu
{
  public sealed class IntoInternalMenu
  {
  }
}
