/*
 * Holds the state of an update cmdlet run: its typed input, the target projects, the prerelease
 * flag and an optional chosen version.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using NuGet.ProjectManagement;
using NuGet.Versioning;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;

public class UpdatePackageProcessingContext : NuGetCmdletProcessingContext<UpdatePackageInputData>
{
    public List<NuGetProject> Projects { get; set; }
    public bool AllowPrerelease { get; set; }

    /// <summary>
    /// May be null, so callers must check it before use.
    /// </summary>
    [CanBeNull]
    public NuGetVersion SelectedVersion { get; set; }
}
