// Stand-in for the vendor platform's access to a solution's code-model services.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi
{
  public static class PsiServicesEx
  {
    public static IPsiServices GetPsiServices(this ISolution solution) => solution.GetComponent<IPsiServices>();
    public static IPsiServices GetPsiServices(this JetBrains.MelbeTra.Psi.Modules.IPsiModule module) => module.GetSolution().GetPsiServices();
    public static IPsiServices GetPsiServices(this JetBrains.MelbeTra.Psi.Tree.ITreeNode node) => node.GetSourceFile().GetPsiServices();

    /// <summary>A cookie whose end commits the changes of the code and updates the caches (the stand-in's changes are committed at once, so it ends with nothing to do).</summary>
    public static System.IDisposable CreateAutoCommitCookieWithCachesUpdate(this IPsiServices services, string name) => JetBrains.DataFlow.Disposable.CreateAction(() => { });
  }
}
