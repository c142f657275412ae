/*
 * Reports a missing Universal Windows Platform SDK for one project as a missing-component
 * diagnostic, and attaches two actions: a web link for downloading the SDK and the action that
 * opens the MSBuild settings.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.Rider.Backend.Features.ProjectModel.Uwp;
using JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic;
using JetBrains.Rider.Model;
using JetBrains.Rider.Backend.Resources;

// MelbeTra disable StringLiteralTypo

namespace JetBrains.Rider.Backend.Features.ProjectModel.Uwp.Diagnostic
{
    public sealed class UwpNotFoundDiagnostic : MissingComponentDiagnostic
    {
        public UwpNotFoundDiagnostic([NotNull] IProjectMark projectMark) : base(projectMark, Strings.UniversalWindowsPlatformSDK_Text)
        {
            // UwpUtils.SdkLink is the same link that the template parameter shows when no SDK is
            // installed.
            this.AddAction(new RdProblemsViewWebLink(UwpUtils.SdkLink, Strings.DownloadAndInstallUWPSDK_Text));
            this.AddAction(RiderDiagnosticActions.OpenMsBuildSettings);
        }
    }
}
