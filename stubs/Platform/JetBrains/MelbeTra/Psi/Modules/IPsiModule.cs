// Stand-in for the vendor platform's IPsiModule: a set of the code model's source files that compile together.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Modules
{
  public interface IPsiModule
  {
    /// <summary>The language of the module's code (none known here, where the code model holds text only).</summary>
    PsiLanguageType PsiLanguage => UnknownLanguage.Instance;

    string Name { get; }
    string DisplayName => Name;
    ISolution GetSolution();
    JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId TargetFrameworkId => null;

    /// <summary>The project of the module; none for the modules of assemblies.</summary>
    IProject ContainingProjectModule => null;

    /// <summary>The source files of the module.</summary>
    System.Collections.Generic.IEnumerable<IPsiSourceFile> SourceFiles => System.Array.Empty<IPsiSourceFile>();
  }
}
