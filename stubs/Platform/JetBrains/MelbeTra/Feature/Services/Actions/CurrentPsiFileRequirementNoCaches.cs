// Stand-in for the vendor platform's requirement of an action on the syntax tree of the current file, without the caches (the stand-in's trees need nothing).
using JetBrains.Application.DataContext;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;

namespace JetBrains.MelbeTra.Feature.Services.Actions
{
  public sealed class CurrentPsiFileRequirementNoCaches : IActionRequirement
  {
    private CurrentPsiFileRequirementNoCaches() { }

  public CurrentPsiFileRequirementNoCaches(IPsiServices psiServices, SynchronizationPoints synchronizationPoints, IPsiSourceFile sourceFile, DocumentOffset offset)
  {
  }

    public static IActionRequirement FromDataContext(IDataContext context) => new CurrentPsiFileRequirementNoCaches();
  }
}
