// Stand-in for the vendor platform's Separator: a line between the items of an action group.
namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu
{
  public sealed class Separator : IAction
  {
  }
}
