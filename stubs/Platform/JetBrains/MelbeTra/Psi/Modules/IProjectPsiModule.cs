// Stand-in for the vendor platform's IProjectPsiModule: the code model's module of a project.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Modules
{
  public interface IProjectPsiModule : IPsiModule
  {
    IProject Project { get; }

    /// <summary>Whether the module is still part of the solution (while its project is).</summary>
    bool IsValid() => Project.IsValid();
  }
}
