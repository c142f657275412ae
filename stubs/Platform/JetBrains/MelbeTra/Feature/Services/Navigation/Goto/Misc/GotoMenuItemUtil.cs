// Stand-in for the vendor platform's GotoMenuItemUtil: how a found item names its project.
using System.Linq;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Misc
{
  public static class GotoMenuItemUtil
  {
    /// <summary>The project's name (with its target frameworks where asked; the stand-in's projects have none).</summary>
    public static string GetModuleName(IProject project, bool withTargetFrameworks) => project.Name;

    /// <summary>Whether another project of the solution has the same name.</summary>
    public static bool IsDisambigNeeded(IProject project) =>
      project.GetSolution().GetAllProjects().Count(other => other.Name == project.Name) > 1;
  }
}
