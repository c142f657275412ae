// Stand-in for the vendor platform's IProjectToAssemblyReference: a project's reference to an assembly file.
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public interface IProjectToAssemblyReference : IProjectToModuleReference
  {
    IAssemblyReferenceTarget ReferenceTarget { get; }
  }

  public interface IProjectToModuleReference
  {
  }

  public interface IAssemblyReferenceTarget
  {
    /// <summary>Where the referenced assembly was found, null if nowhere.</summary>
    VirtualFileSystemPath HintLocation { get; }
  }

  /// <summary>A project-view item that holds references (a project's references folder).</summary>
  public interface IProjectToModuleReferenceHolder
  {
    System.Collections.Generic.IEnumerable<IProjectToModuleReference> GetReferences();
  }
}
