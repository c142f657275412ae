/*
 * Turns selected MSBuild target warnings into project-load warnings for projects that import the
 * Xamarin.iOS targets. Each project part is checked on its own. Only parts that have an import
 * whose path ends with XamarinIOSModificator.ImportName, compared ignoring case, are scanned.
 */
using System.Linq;
using JetBrains.Application;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Extensions;
using JetBrains.Util;


namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  [ShellComponent]
  public class XamarinIOSConnectionValidator : IMsBuildProjectLoadDiagnosticProvider
  {
    public System.Collections.Generic.ICollection<ProjectLoadDiagnostic> CollectDiagnostic(IProjectMark projectMark, MsBuildProject msBuildProject)
    {
      var result = new LocalList<ProjectLoadDiagnostic>();
      foreach (var part in msBuildProject.Parts)
      {
        var hasXamarinIos = part.Imports.Any(x => x.ImportedProjectPath.EndsWith(XamarinIOSModificator.ImportName, System.StringComparison.OrdinalIgnoreCase));
        if(!hasXamarinIos)
          continue;
        
        foreach (var loadError in part.TargetWarnings)
        {
          // Only warnings from these two targets are reported; warnings from other targets in the
          // same part are dropped.
          if (loadError.TargetName == "_SayHello" || loadError.TargetName == "_GenerateBindings")
            result.Add(new ProjectLoadWarning(projectMark, MsBuildProjectUtils.ToPresentableText(loadError)));
        }
      }

      return result.ResultingList();
    }
  }
}
