/*
 * Decides whether the restore design-time build runs. It runs only when a registry flag, which
 * defaults to false, is on and NuGet restore on startup is enabled.
 */
using JetBrains.Application.Components;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.NuGet;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.MsBuild;

[SolutionInstanceComponent]
public class RiderMsBuildRestoreDesignTimeManager : MsBuildRestoreDesignTimeManager
{
    private readonly ILogger myLogger;
    private readonly IdeaRegistry myIdeaRegistry;
    private readonly RiderNuGetStartupRestore myNuGetStartupRestore;

    public RiderMsBuildRestoreDesignTimeManager(ILogger logger, IdeaRegistry ideaRegistry, RiderNuGetStartupRestore nuGetStartupRestore)
    {
        myLogger = logger;
        myNuGetStartupRestore = nuGetStartupRestore;
        myIdeaRegistry = ideaRegistry;
    }

    public override bool EnableRestoreDesignTimeBuild()
    {
        // A missing registry key counts as false, so the feature is off unless explicitly enabled.
        if (!myIdeaRegistry.GetBoolean("rider.restore.design.time.build.enabled", false))
        {
            myLogger.Verbose("Restore design-time build is disabled in registry");
            return false;
        }
        // With the flag on, the answer follows the startup-restore setting.
        return myNuGetStartupRestore.RestorePackagesOnStartup;
    }
}
