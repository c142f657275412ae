/*
 * Holds the state of an uninstall cmdlet run and derives NuGet's uninstall options from its input.
 */
using NuGet.PackageManagement;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;

public class UninstallPackageProcessingContext : NuGetCmdletProcessingContext<UninstallPackageInputData>
{
    /// <summary>
    /// Built anew from RemoveDependencies and Force on every read, so changes made to a returned
    /// instance are not kept.
    /// </summary>
    public UninstallationContext UninstallationContext =>
        new (InputData.RemoveDependencies, InputData.Force);
}
