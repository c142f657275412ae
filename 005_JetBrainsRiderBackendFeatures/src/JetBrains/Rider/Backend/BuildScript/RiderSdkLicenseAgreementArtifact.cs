/*
 * Builds the Rider SDK license-agreement artifact by handing the inherited Load a factory. Given a
 * home path and a subplatform, the factory reads RDSDK.md from that subplatform's
 * Rider.Backend/Resources folder and targets rider_sdk_license.md under the license root; the
 * result pairs the artifact with packaging components.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application.Eula;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Application.Components;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Serialization;

namespace JetBrains.Rider.Backend.BuildScript
{
    [BuildArtifact]
    [MemberwiseSerializable]
    public class RiderSdkLicenseAgreementArtifact : LicenseAgreementArtifact
    {
        [BuildStep]
        public static Tuple<RiderSdkLicenseAgreementArtifact, SubplatformComponentForPackagingFast[]> Load(
            [NotNull] AllAssembliesOnEverything allass, Optional<ProductHomeDirArtifact> homedir)
        {
            // The inherited generic Load decides when the factory runs and what it returns.
            return Load<RiderSdkLicenseAgreementArtifact>(allass, homedir, (homePath, subplatform) =>
            {
                return new RiderSdkLicenseAgreementArtifact()
                {
                    Content = (homePath / subplatform.Name.RelativePath / "Rider.Backend" / "Resources" / "RDSDK.md").ReadAllText2().Text,
                    TargetPath = LicenseRootPath / "rider_sdk_license.md"
                };
            });
        }
    }
}
