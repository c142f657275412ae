/*
 * Extends the NuGet cmdlet context, typed to install input, with four boolean flags and a version
 * that may stay null, all settable by whichever processor fills the context.
 */
using JetBrains.Annotations;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using NuGet.Versioning;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession
{
    public class InstallPackageProcessingContext : NuGetCmdletProcessingContext<InstallPackageInputData>
    {
        public bool AllowPrerelease { get; set; }
        public bool ReadFromPackagesConfig { get; set; }
        public bool ReadFromDirectPackagePath { get; set; }
        public bool IsDirectPackagePathHttp { get; set; }

        [CanBeNull]
        public NuGetVersion SelectedVersion { get; set; }
    }
}
