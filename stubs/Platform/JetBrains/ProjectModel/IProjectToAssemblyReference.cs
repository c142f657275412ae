// Stand-in for the vendor platform's IProjectToAssemblyReference: a project's reference to an
// assembly, with where the assembly is.
namespace JetBrains.ProjectModel
{
  public interface IProjectToAssemblyReference
  {
    AssemblyReferenceTarget ReferenceTarget { get; }
  }
}
