/*
 * Decides whether a change to a project item should reload its project, and as a side effect
 * deletes markup-compile cache files from the project's intermediate directories before answering.
 */
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.Editing;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xaml
{
  [ShellComponent]
  public class XamlReloadProjectOnChangePolicy : IReloadProjectOnChangePolicy
  {
    private const string MarkupCompileCacheName = "MarkupCompile";

    public bool ShouldReload(IProjectItem projectItem)
    {
      var project = projectItem.GetProject();
      // Null and shared projects return false before any files are touched.
      if (project == null || project.IsSharedProject())
        return false;
      
      foreach (var intermediateDir in project.GetIntermediateDirectories())
      {
        foreach (var file in intermediateDir.GetChildFiles("*"))
        {
          // Any file whose name contains MarkupCompile is deleted, and a failed delete does not
          // stop the loop over the remaining files.
          if (file.Name.Contains(MarkupCompileCacheName))
            Logger.CatchSilent(() => file.DeleteFile());
        }
      }

      // The cache is cleared for every item, but only XAML project files report that a reload is
      // needed.
      return projectItem is IProjectFile projectFile && projectFile.LanguageType.Is<XamlProjectFileType>();
    }
  }
}
