// Stand-in for the vendor platform's ProjectToPackageReferenceImpl: a project's reference, for one
// target framework, to a NuGet package.
using JetBrains.ProjectModel.Assemblies.Impl;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.References.Impl
{
  public sealed class ProjectToPackageReferenceImpl : IProjectToPackageReference
  {
    public ProjectToPackageReferenceImpl(IProject project, TargetFrameworkId targetFrameworkId, NuGetLegacyReferenceSpecImpl spec, ISolution solution)
    {
      Project = project;
      TargetFrameworkId = targetFrameworkId;
      Spec = spec;
    }

    public IProject Project { get; }
    public TargetFrameworkId TargetFrameworkId { get; }
    public NuGetLegacyReferenceSpecImpl Spec { get; }
    public JetBrains.ProjectModel.Assemblies.Interfaces.INugetPackageName ReferenceTargetSpec => Spec;
  }
}
