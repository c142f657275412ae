// Stand-in for the vendor platform's CommitAllDocumentsRequirement: an action's requirement that the documents are committed to the code model first (the code model of this stand-in follows the documents at once).
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.MelbeTra.Psi.Files
{
  public sealed class CommitAllDocumentsRequirement : IActionRequirement
  {
    private static readonly CommitAllDocumentsRequirement ourInstance = new CommitAllDocumentsRequirement();
    public static IActionRequirement TryGetInstance(IDataContext dataContext) => ourInstance;
  }
}
