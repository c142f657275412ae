/*
 * Tracks which PowerShell dotnet tool is installed for the solution, globally and locally, and
 * judges whether a chosen one is usable. PowerShellToolManager subscribes to the solution's dotnet
 * tool cache. Each new cache snapshot rebuilds GlobalTool and LocalTool as PowerShellToolInstance
 * values or null. Callers pick an instance by scope and pass it to ValidateToolSelection, which
 * names the install, update or restore step needed when the tool is unusable. RefreshToolsCache
 * only queues a manifest update, and its results arrive later through the same cache change.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.DotNetTools;
using JetBrains.Rider.PMC.Plugin.Options;
using JetBrains.Rider.PMC.Plugin.Protocol;
using JetBrains.Util;
using NuGet.Versioning;

namespace JetBrains.Rider.PMC.Plugin.PowerShell;

public class PowerShellToolInstance
{
    /// <summary>
    /// Anything below 7.0.4 is outdated; for example, 7.0.3 gives IsOutdated true, and validation
    /// then asks for Update.
    /// </summary>
    private static readonly NuGetVersion MinimumVersion = new NuGetVersion(7, 0, 4);

    public NuGetVersion Version { get; init; } = null!;
    public bool IsGlobal { get; init; }
    /// <summary>
    /// Always true for global instances; for local ones, true only when the tool's executable file
    /// exists.
    /// </summary>
    public bool IsPresent { get; init; }
    /// <summary>
    /// Set only for global instances, and only when the shim file exists; local instances leave it
    /// null.
    /// </summary>
    [CanBeNull] public string? ExecutablePath { get; init; }
    
    public bool IsOutdated => Version < MinimumVersion;

    public override string ToString() =>
        $"{(IsGlobal ? Resources.Strings.Tool_Scope_Global : Resources.Strings.Tool_Scope_Local)} v{Version}";
}

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class PowerShellToolManager
{
    /// <summary>
    /// "pwsh" is the executable name looked for in the tools shim folder, while "powershell" is the
    /// package id searched in both caches.
    /// </summary>
    public const string PowerShellCoreName = "pwsh";
    public const string WindowsPowerShellName = "powershell";

    public IProperty<PowerShellToolInstance?> GlobalTool { get; } = new Property<PowerShellToolInstance?>("PowerShellToolManager.GlobalTool");
    public IProperty<PowerShellToolInstance?> LocalTool { get; } = new Property<PowerShellToolInstance?>("PowerShellToolManager.LocalTool");

    private readonly SolutionDotnetToolsTracker _dotnetToolsTracker;
    private readonly ILogger _logger;

    public PowerShellToolManager(Lifetime lifetime, ILogger logger, SolutionDotnetToolsTracker dotnetToolsTracker)
    {
        _dotnetToolsTracker = dotnetToolsTracker;
        _logger = logger;
        
        dotnetToolsTracker.DotNetToolCache.Change.Advise(lifetime, args =>
        {
            // Changes without a new snapshot are ignored, so the current GlobalTool and LocalTool
            // values are kept.
            if (!args.HasNew || args.New == null) return;
            OnDotNetToolCacheChanged(args.New);
        });
    }

    public void RefreshToolsCache()
    {
        _dotnetToolsTracker.QueueManifestUpdate();
    }

    public PowerShellToolInstance? GetSelectedToolInstance(DotNetToolScope toolScope)
    {
        // Auto prefers the local tool and falls back to the global one; an undefined enum value
        // throws.
        return toolScope switch
        {
            DotNetToolScope.Auto => GetAutoSelectedToolInstance(),
            DotNetToolScope.Local => LocalTool.Value,
            DotNetToolScope.Global => GlobalTool.Value,
            _ => throw new ArgumentOutOfRangeException(nameof(toolScope), toolScope, null)
        };
    }

    public ToolValidationResult ValidateToolSelection(DotNetToolScope toolScope) =>
        ValidateToolSelection(toolScope, GetSelectedToolInstance(toolScope));

    public ToolValidationResult ValidateToolSelection(DotNetToolScope toolScope, [CanBeNull] PowerShellToolInstance? selectedTool)
    {
        // Decides which scope a required operation targets. In Auto it follows the selected tool
        // and defaults to global when there is none; for example, Auto with no tools yields
        // Invalid(true, Install).
        var isInterpretedGlobally = toolScope switch
        {
            DotNetToolScope.Auto => selectedTool?.IsGlobal ?? true,
            DotNetToolScope.Global => true,
            DotNetToolScope.Local => false,
            _ => throw new ArgumentOutOfRangeException(nameof(toolScope), toolScope, null)
        };

        if (selectedTool == null)
            return ToolValidationResult.Invalid(isInterpretedGlobally, DotNetToolOperation.Install);

        if (selectedTool.IsOutdated)
            return ToolValidationResult.Invalid(isInterpretedGlobally, DotNetToolOperation.Update);

        // Only local tools can be unrestored. Because the checks run in this order, an outdated
        // local tool that is also missing reports Update, not Restore.
        if (!selectedTool.IsGlobal && !selectedTool.IsPresent)
            return ToolValidationResult.Invalid(isInterpretedGlobally, DotNetToolOperation.Restore);

        return ToolValidationResult.Valid();
    }

    /// <summary>
    /// Compares the name without extension, so both pwsh and pwsh.exe in the shim directory match.
    /// </summary>
    public static bool IsGlobalToolExecutable(VirtualFileSystemPath path) =>
        path.Directory.Equals(CliFolderPathCalculator.ToolsShimPath) 
        && path.NameWithoutExtension.Equals(PowerShellCoreName);

    [CanBeNull]
    private PowerShellToolInstance? GetAutoSelectedToolInstance()
    {
        return LocalTool.Value ?? GlobalTool.Value;
    }

    private void OnDotNetToolCacheChanged(DotNetToolCache cache)
    {
        _logger.Verbose("Dotnet tools cache changed");

        // The global lookup takes the first entry returned. The local lookup compares the package
        // id case-insensitively, so "PowerShell" also matches.
        var globalToolEntry = cache.ToolGlobalCache.GetGlobalTool(WindowsPowerShellName)?.FirstOrDefault();
        var localToolEntry = cache.ToolLocalCache.GetAllLocalTools().FirstOrDefault(tool => WindowsPowerShellName.Equals(tool.PackageId, StringComparison.OrdinalIgnoreCase));

        if (globalToolEntry != null)
        {
            // The shim executable carries .exe only in a Windows context.
            var executableName = LocalInteractionContext.Instance.IsWindowsContext
                ? $"{PowerShellCoreName}.exe"
                : PowerShellCoreName;
            
            var shimExecutablePath = CliFolderPathCalculator.ToolsShimPath.Combine(executableName);
            GlobalTool.SetValue(new PowerShellToolInstance()
            {
                Version = globalToolEntry.Version,
                IsGlobal = true,
                IsPresent = true,
                ExecutablePath = shimExecutablePath.ExistsFile ? shimExecutablePath.FullPath : null
            });
            _logger.Info($"Found global PowerShell tool: v{globalToolEntry.Version}");
        }
        else
        {
            GlobalTool.SetValue(null);
        }

        if (localToolEntry != null)
        {
            // True when the executable path is null or its file does not exist; IsPresent and the
            // log text below are both derived from it.
            var isRestored = localToolEntry.PathToExecutable?.ExistsFile != true;
            LocalTool.SetValue(new PowerShellToolInstance()
            {
                Version = NuGetVersion.Parse(localToolEntry.Version),
                IsGlobal = false,
                IsPresent = !isRestored
            });
            _logger.Info($"Found local PowerShell tool: v{localToolEntry.Version} ({(isRestored ? "Not restored" : "Restored")})");
        }
        else
        {
            LocalTool.SetValue(null);
        }
    }
}
