// Stand-in for the vendor platform's IActionRequirement: what an action needs before it runs (such as committed documents).

namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu
{
  public interface IActionRequirement
  {
  }
}
