// Stand-in for the vendor platform's access to the solution's components from the code model's services.
namespace JetBrains.MelbeTra.Psi
{
  public static class PsiServicesComponentEx
  {
    public static T GetComponent<T>(this IPsiServices services) where T : class => services.Solution.GetComponent<T>();
  }
}
