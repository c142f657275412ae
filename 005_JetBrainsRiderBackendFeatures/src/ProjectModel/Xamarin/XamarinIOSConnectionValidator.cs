/*
 * Turns selected MSBuild target warnings into project-load warnings for projects that import the
 * Xamarin iOS targets file.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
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
        /// <summary>
        /// Walks every part of the loaded project and looks at target warnings only in parts whose
        /// imports include that file. It returns an empty collection when nothing matches.
        /// </summary>
        public ICollection<ProjectLoadDiagnostic> CollectDiagnostic(IProjectMark projectMark, MsBuildProject msBuildProject)
        {
          var diagnostics = new LocalList<ProjectLoadDiagnostic>();
          foreach (var part in msBuildProject.Parts)
          {
            // Matches the import by the end of its path, ignoring case, so the same file is found
            // from any directory.
            if (part.Imports.Any(x => x.ImportedProjectPath.EndsWith(XamarinIOSModificator.ImportName, System.StringComparison.OrdinalIgnoreCase)))
            {
              foreach (var warning in part.TargetWarnings)
              {
                // Only warnings from the "_SayHello" and "_GenerateBindings" targets are kept;
                // warnings from all other targets in the part are ignored.
                if (warning.TargetName == "_SayHello" || warning.TargetName == "_GenerateBindings")
                {
                  // Each matching warning becomes its own diagnostic, so repeated warnings are not
                  // merged.
                  diagnostics.Add(new ProjectLoadWarning(projectMark, warning.ToPresentableText()));
                }
              }
            }
          }

          return diagnostics.ResultingList();
        }
    }
}
