// Stand-in for the vendor platform's IInsertLast: puts an action last in a menu.
namespace JetBrains.Application.UI.ActionsRevised.Menu
{
  public interface IInsertLast<TMenu>
  {
  }
}
