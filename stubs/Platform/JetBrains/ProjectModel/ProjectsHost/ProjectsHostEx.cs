// Stand-in for the vendor platform's helpers between the solution and its projects host: the
// project of a project mark and the mark of a project.
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.ProjectModel.Impl;

namespace JetBrains.ProjectModel.ProjectsHost
{
  public static class ProjectsHostEx
  {
  }
}
