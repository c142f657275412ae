// Stand-in for the vendor platform's IPsiModules: the modules of a solution and their source files.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Psi.Modules
{
  public interface IPsiModules
  {
    /// <summary>The source file of a document of the solution.</summary>
    IPsiSourceFile GetPsiSourceFile(IDocument document);

    /// <summary>The source files of a project file.</summary>
    System.Collections.Generic.IEnumerable<IPsiSourceFile> GetPsiSourceFilesFor(JetBrains.ProjectModel.IProjectFile projectFile);

    /// <summary>The module of the persistent id: the solution's one module, where the modules are it.</summary>
    IPsiModule GetById(string persistentId) => this is IPsiModule module && JetBrains.ProjectModel.SolutionProjectsEx.GetPersistentID(module) == persistentId ? module : null;

    /// <summary>The module of an assembly for the framework: none, as the stand-in's modules hold no assemblies.</summary>
    IPsiModule GetPrimaryPsiModule(JetBrains.ProjectModel.Model2.Assemblies.Interfaces.IAssembly assembly, JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId targetFrameworkId) => null;
  }
}
