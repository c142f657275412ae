/*
 * Per-connection state: the protocol model, that connection's lifetime, and a thread-safe map of
 * script-execution state for each package identity.
 */
using JetBrains.Lifetimes;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using NuGet.Packaging.Core;
using System.Collections.Concurrent;

namespace JetBrains.Rider.PMC.Plugin.NuGet.ScriptExecution;

public record PMCSessionContext(
    RdPsModuleBackendModel Model,
    Lifetime Lifetime,
    ConcurrentDictionary<PackageIdentity, PackageScriptState> ScriptExecutionStates
);
