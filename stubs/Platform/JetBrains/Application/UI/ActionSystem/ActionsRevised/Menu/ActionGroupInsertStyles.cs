// Stand-in for the vendor platform's ActionGroupInsertStyles: how a group of actions is put in a
// menu (its actions in place, or a submenu of them).
namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu
{
  public enum ActionGroupInsertStyles
  {
    Standard,
    Submenu
  }
}
