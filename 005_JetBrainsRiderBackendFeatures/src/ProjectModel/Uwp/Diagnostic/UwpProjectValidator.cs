/*
 * Checks a loaded MSBuild project for Universal Windows Platform problems while it loads. Only
 * projects with OutputType AppContainerExe are checked, and the first matching check decides the
 * result. A project.json setup with no PackageReference items gives an error. A
 * TargetPlatformVersion missing from a non-empty set of installed SDKs gives a warning. In every
 * other case an empty list is returned.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic;
using JetBrains.Util;
using JetBrains.Rider.Backend.Resources;

// MelbeTra disable StringLiteralTypo

namespace JetBrains.Rider.Backend.Features.ProjectModel.Uwp.Diagnostic
{
    [ShellComponent]
    public class UwpProjectValidator : IMsBuildProjectLoadDiagnosticProvider
    {
        private readonly UwpSdkManager myManager;

        public UwpProjectValidator(UwpSdkManager manager)
        {
            myManager = manager;
        }

        public ICollection<ProjectLoadDiagnostic> CollectDiagnostic(IProjectMark projectMark, MsBuildProject msBuildProject)
        {
            // An unloaded project has no properties to read, so it produces no diagnostics.
            if (!msBuildProject.IsLoaded)
                return EmptyList<ProjectLoadDiagnostic>.Instance;

            // The plain string.Equals overload compares ordinally, so only the exact spelling
            // "AppContainerExe" matches.
            if (!string.Equals(msBuildProject.GetPropertyValue("OutputType"), "AppContainerExe"))
                return EmptyList<ProjectLoadDiagnostic>.Instance;

            // A project.json beside the project file with no PackageReference in any project
            // part is a hard error, and the checks below are skipped.
            var hasPackageReferenceInProject = msBuildProject.Parts.Any(rdProject => rdProject.GetItems("PackageReference").Any());
            var hasProjectJsonInProjectFolder = projectMark.Location.Directory.Combine("project.json").ExistsFile;

            if (!hasPackageReferenceInProject && hasProjectJsonInProjectFolder)
            {
                return new List<ProjectLoadDiagnostic>
                {
                    new ProjectLoadError(projectMark, Strings.UWPProjectIsBasedOnProjectJsonAndIs_Text)
                };
            }

            var targetPlatformVersion = msBuildProject.GetPropertyValue("TargetPlatformVersion");
            // If the version is empty or cannot be parsed, the SDK check is skipped and the method
            // returns an empty list.
            if (StringUtil.IsNotEmpty(targetPlatformVersion) && System.Version.TryParse(targetPlatformVersion, out var version))
            {
                var installedSdks = myManager.GetSdks();
                // The flag is true only when at least one SDK is installed and none of them has
                // exactly this version. For example, with target 10.0.17763.0 and only
                // 10.0.18362.0 installed, a warning is returned. When no SDKs are found, no
                // warning is raised.
                var installed = installedSdks.Any() && installedSdks.Where(x => x.Platform.Version == version).IsEmpty();
                if (installed)
                {
                    var list = new List<ProjectLoadDiagnostic>();
                    list.Add(new ProjectLoadWarning(projectMark, Strings.TargetPlatformVersion_IsNotInstalled_Text.Format(version)));
                    return list;
                }
            }

            return EmptyList<ProjectLoadDiagnostic>.Instance;
        }
    }
}
