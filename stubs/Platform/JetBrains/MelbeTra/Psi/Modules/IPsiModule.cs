// Stand-in for the vendor platform's IPsiModule: a set of the code model's source files that compile together.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Modules
{
  public interface IPsiModule
  {
    string Name { get; }
    ISolution GetSolution();
    JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId TargetFrameworkId => null;

    /// <summary>The project of the module; none for the modules of assemblies.</summary>
    IProject ContainingProjectModule => null;

    /// <summary>The source files of the module.</summary>
    System.Collections.Generic.IEnumerable<IPsiSourceFile> SourceFiles => System.Array.Empty<IPsiSourceFile>();
  }
}
