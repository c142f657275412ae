/*
 * Builds the load diagnostic for a project that needs the Universal Windows Platform SDK when that
 * SDK is not supported, and fills in its caption, message and class.
 */
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.Rider.Backend.Resources;

// MelbeTra disable StringLiteralTypo

namespace JetBrains.Rider.Backend.Features.ProjectModel.Uwp.Diagnostic
{
    public sealed class UwpNotSupportedDiagnostic : ProjectEnvironmentLoadDiagnostic
    {
        /// <summary>
        /// The project name is passed as the format argument to both the caption and the message,
        /// marked non-localizable.
        /// </summary>
        public UwpNotSupportedDiagnostic([NotNull] IProjectMark projectMark) : base(projectMark,
            Strings.UniversalWindowsPlatformSDKIsRequired_Caption.Format(projectMark.Name.NON_LOCALIZABLE()),
            Strings.UniversalWindowsPlatformSDKSupportedUnloadUWP_Text.Format(projectMark.Name.NON_LOCALIZABLE()))
        {
            Class = Strings.UniversalWindowsPlatformSDKSupported_Text;
        }
    }
}
