// Stand-in for the vendor platform's ProjectToProjectReferenceBySearchDescriptor: a reference to the
// project that a search descriptor finds in the solution.
using JetBrains.ProjectModel.Search;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Update
{
  public sealed class ProjectToProjectReferenceBySearchDescriptor : IProjectReferenceDescriptor
  {
    public ProjectToProjectReferenceBySearchDescriptor(TargetFrameworkId targetFrameworkId, IProjectSearchDescriptor searchDescriptor)
    {
      TargetFrameworkId = targetFrameworkId;
      SearchDescriptor = searchDescriptor;
    }

    public TargetFrameworkId TargetFrameworkId { get; }
    public IProjectSearchDescriptor SearchDescriptor { get; }
  }
}
