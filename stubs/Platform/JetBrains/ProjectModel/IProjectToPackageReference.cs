// Stand-in for the vendor platform's IProjectToPackageReference: a project's reference to a NuGet
// package, as a data context hands it on.
namespace JetBrains.ProjectModel
{
  public interface IProjectToPackageReference
  {
    /// <summary>The package the reference asks for, with its version.</summary>
    JetBrains.ProjectModel.Assemblies.Interfaces.INugetPackageName ReferenceTargetSpec { get; }
  }
}
