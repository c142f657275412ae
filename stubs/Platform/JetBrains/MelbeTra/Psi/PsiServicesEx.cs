// Stand-in for the vendor platform's access to a solution's code-model services.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi
{
  public static class PsiServicesEx
  {
    public static IPsiServices GetPsiServices(this ISolution solution) => solution.GetComponent<IPsiServices>();
  }
}
