/*
 * Answers the protocol's runtime-detection requests for a process id. It asks the process helper
 * which runtime that process uses and translates the answer into the protocol's enum. The lookup
 * runs as a long-running task, so the protocol handler returns without waiting on it.
 */
using System.Threading.Tasks;
using JetBrains.Application.Parts;
using JetBrains.Common.ProcessAttach;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;

namespace JetBrains.DPA.Ide.Rider.SolutionComponents;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public sealed class RiderRuntimeDetector {
    public RiderRuntimeDetector(ISolution solution, ProcessHelperComponent processHelperComponent) {
        solution.GetProtocolSolution().GetDpaModel().DetectRuntimeType.SetAsync(RunType);


        // RunType is only handed to SetAsync, not called here. The return ends the constructor's
        // own statements before the local function.
        return;

        // The lifetime argument is ignored, so cancelling a request does not stop the lookup.
        // Runtimes with no protocol counterpart map to Unknown.
        Task<RuntimeRdType> RunType(Lifetime _, int pid) {
            return Task.Factory.StartNew(() => processHelperComponent.GetProcessRuntime(pid) switch {
                Profiler.Host.RuntimeType.CoreCLR     => RuntimeRdType.CoreClr,
                Profiler.Host.RuntimeType.Mono        => RuntimeRdType.Mono,
                Profiler.Host.RuntimeType.Java        => RuntimeRdType.JVM,
                Profiler.Host.RuntimeType.Python3     => RuntimeRdType.PYTHON,
                _                                     => RuntimeRdType.Unknown,
            }, TaskCreationOptions.LongRunning);
        }
    }
}
