// Stand-in for the vendor platform's requirement of an action on the syntax tree and caches of the current file (the stand-in's trees and caches are ready at once).
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;

namespace JetBrains.MelbeTra.Feature.Services.Actions
{
  public sealed class CurrentPsiFileRequirement : IActionRequirement
  {
    private CurrentPsiFileRequirement() { }
    public bool IsReady => true;
    public static CurrentPsiFileRequirement FromDataContext(IDataContext context) => new CurrentPsiFileRequirement();
  }
}
