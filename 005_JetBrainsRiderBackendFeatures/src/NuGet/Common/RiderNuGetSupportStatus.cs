/*
 * Decides whether embedded NuGet restore is fully supported by reading the .NET SDK version from
 * the solution toolset and comparing its major version with a fixed limit.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Util;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.NuGet.Common
{
    [SolutionComponent]
    public class RiderNuGetSupportStatus : JetBrains.ProjectModel.NuGet.Common.NuGetSupportStatus
    {
        public const int MaxSupportedNetCoreSdkMajorVersion = 6;
        public const string UnsupportedNetSdkLink = @"https://links.example/netsdk70-issues";

        [NotNull]
        private readonly ISolutionToolset mySolutionToolset;

        public RiderNuGetSupportStatus([NotNull] ISolutionToolset solutionToolset)
        {
            mySolutionToolset = solutionToolset;
        }
        
        [CanBeNull]
        public NuGetVersion GetSdkVersion()
        {
            // Returns null when there is no .NET Core toolset or it has no SDK.
            return mySolutionToolset.GetDotNetCoreToolset()?.Sdk?.Version;
        }

        public override bool IsEmbeddedRestoreFullySupported()
        {
            var sdkVersion = GetSdkVersion();
            // With SDK 6.0.400 this returns true; with 7.0.100, or with no SDK version at all, it
            // returns false.
            return sdkVersion != null && sdkVersion.Major <= MaxSupportedNetCoreSdkMajorVersion;
        }
    }
}
