// Stand-in for the vendor platform's ProjectToProjectReferenceBySearchDescriptor: a reference to the
// project that a search descriptor finds in the solution.
using JetBrains.ProjectModel.Resolver;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Update
{
  public sealed class ProjectToProjectReferenceBySearchDescriptor : IProjectReferenceDescriptor
  {
    public ProjectToProjectReferenceBySearchDescriptor(TargetFrameworkId targetFrameworkId, ProjectSearchDescriptor searchDescriptor)
    {
      TargetFrameworkId = targetFrameworkId;
      SearchDescriptor = searchDescriptor;
    }

    public TargetFrameworkId TargetFrameworkId { get; }
    public ProjectSearchDescriptor SearchDescriptor { get; }
  }
}
