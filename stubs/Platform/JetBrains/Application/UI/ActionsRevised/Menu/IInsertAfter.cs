// Stand-in for the vendor platform's IInsertAfter: puts an action after another one in a menu.
namespace JetBrains.Application.UI.ActionsRevised.Menu
{
  public interface IInsertAfter<TMenu, TAction>
  {
  }
}
