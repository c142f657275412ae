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

    /// <summary>The context that the module's references resolve in.</summary>
    public static IModuleReferenceResolveContext GetContextFromModule(this IPsiModule module) => UniversalModuleReferenceContext.Instance;

    /// <summary>The code-model modules of the project, one a target framework (the stand-in code model makes none for projects).</summary>
    public static System.Collections.Generic.IEnumerable<IPsiModule> GetPsiModules(this IProject project) => System.Array.Empty<IPsiModule>();
  }
}
