// Stand-in for the vendor platform's CommitAllDocumentsRequirement: an action that needs the
// documents' changes committed to the code model first (the stand-in's code model is always up to date).
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Files
{
  public sealed class CommitAllDocumentsRequirement : IActionRequirement
  {
    private static readonly CommitAllDocumentsRequirement ourInstance = new CommitAllDocumentsRequirement();
    public static IActionRequirement TryGetInstance(IDataContext dataContext) => ourInstance;

    public static IActionRequirement GetInstance(ISolution solution) => ourInstance;
  }
}
