// Stand-in for the vendor platform's helpers of code-model modules: the context a project's references
// resolve in (the stand-in resolves every module's references alike).
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Modules
{
  public static class PsiModuleEx
  {
    public static IPsiModules PsiModules(this ISolution solution) => solution.GetComponent<IPsiModules>();

    public static IModuleReferenceResolveContext GetResolveContextEx(this IPsiModule module, IProject project) => UniversalModuleReferenceContext.Instance;
  }
}
