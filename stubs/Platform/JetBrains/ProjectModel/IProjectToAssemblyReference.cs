// Stand-in for the vendor platform's IProjectToAssemblyReference: a project's reference to an
// assembly, with where the assembly is.
namespace JetBrains.ProjectModel
{
  public interface IProjectToAssemblyReference : IProjectToModuleReference
  {
    AssemblyReferenceTarget ReferenceTarget { get; }

    /// <summary>The name of the assembly the reference names.</summary>
    string Name => ReferenceTarget.Name;
  }

  /// <summary>A project-view item that holds references (a project's references folder).</summary>
  public interface IProjectToModuleReferenceHolder
  {
    System.Collections.Generic.IEnumerable<IProjectToModuleReference> GetReferences();
  }
}
