/*
 * Reports whether a package script was found and then executed.
 */
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;

namespace JetBrains.Rider.PMC.Plugin.NuGet.ScriptExecution;

public enum PackageScriptState
{
    NotFound,
    FoundAndExecuted
}
