// Stand-in for the vendor platform's synchronizer of the project model with the projects host: a
// reload descriptor of a project holds its child projects (those last given for the mark, else one for
// each of the project's target frameworks, the first primary); updating the project keeps the children
// given and reads the project anew.
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;

namespace JetBrains.ProjectModel.ProjectsHost
{
  [SolutionComponent]
  public class ProjectModelSynchronizer
  {
    private readonly ISolution mySolution;
    private readonly Dictionary<IProjectMark, IReadOnlyCollection<ChildProjectMark>> myChildren = new Dictionary<IProjectMark, IReadOnlyCollection<ChildProjectMark>>();

    public ProjectModelSynchronizer(ISolution solution) { mySolution = solution; }

    public ReloadDescriptor CreateReloadDescriptorBy(IProjectMark projectMark)
    {
      lock (myChildren)
        if (myChildren.TryGetValue(projectMark, out var children))
          return new ReloadDescriptor(projectMark, children);
      var project = mySolution.GetAllProjects().FirstOrDefault(p => Equals(p.GetProjectMark(), projectMark));
      return new ReloadDescriptor(projectMark, (project?.TargetFrameworkIds ?? new List<JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId>())
        .Select((framework, index) => new ChildProjectMark(index == 0, framework.GetMsBuildTargetFrameworkText())));
    }

    public void UpdateProject(ReloadDescriptor descriptor)
    {
      lock (myChildren) myChildren[descriptor.ProjectMark] = descriptor.ChildrenProjectMarks.ToList();
      mySolution.ProjectsHostContainer().GetComponent<ISolutionHost>().ReloadProjectAsync(descriptor.ProjectMark, "Project model updated");
    }
  }
}
