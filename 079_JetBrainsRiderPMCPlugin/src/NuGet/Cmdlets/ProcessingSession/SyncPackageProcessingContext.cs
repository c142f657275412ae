/*
 * Holds the state of a package-sync cmdlet run: its typed input, the projects to sync and whether
 * prerelease versions are allowed.
 */
using System.Collections.Generic;
using NuGet.ProjectManagement;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;

public class SyncPackageProcessingContext : NuGetCmdletProcessingContext<SyncPackageInputData>
{
    public List<NuGetProject> ProjectsToSync { get; set; }
    public bool AllowPrerelease { get; set; }
}
