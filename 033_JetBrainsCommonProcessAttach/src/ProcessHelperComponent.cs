/*
 * Lists the processes that can be attached to by passing a local SysTools service agent to
 * AttachHelper, and finds one of them by process id. The agent is created lazily on the first
 * query and is bound to the component's lifetime, so constructing the component does no work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Windows.Impl.HostParameters;
using JetBrains.Profiler.Windows.Remotable.Proxy;
using JetBrains.Profiler.Windows.SysTools;

namespace JetBrains.Common.ProcessAttach
{
    [SolutionComponent(InstantiationEx.WorkspaceApp)]
    public sealed class ProcessHelperComponent
    {
        [NotNull] private readonly Lazy<IServiceAgent<SysTools>> mySysTools;

        public ProcessHelperComponent(Lifetime lifetime)
        {
            mySysTools = new Lazy<IServiceAgent<SysTools>>(() =>
            {
                var provider = new ServiceAgentProvider(lifetime);
                bool startedByHost;
                // The out flag saying whether the host started the agent is ignored.
                return provider.GetLocal(lifetime, out startedByHost);
            });
        }

        /// <summary>
        /// Asks for native and Mono VM processes too, then returns the first match by id, or null
        /// when none matches.
        /// </summary>
        [CanBeNull]
        public ProcessInfo GetProcess(int pid) =>
            AttachHelper.GetProcessesToAttach(mySysTools.Value.Service, true, true).FirstOrDefault(p=>p.ProcessId == pid);

        public IEnumerable<ProcessInfo> GetProcesses(bool includeNative, bool includeMonoVm) =>
            AttachHelper.GetProcessesToAttach(mySysTools.Value.Service, includeNative, includeMonoVm);

        public IEnumerable<ProcessInfo> GetProcesses() => GetProcesses(true, true);
    }
}
