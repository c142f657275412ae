using System;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.PMC.PowerShell.Execution;
using JetBrains.Rider.PMC.PowerShell.Model;

namespace JetBrains.Rider.PMC.PowerShell
{
    /// <summary>
    /// The module's connection to the IDE backend: a protocol client on the backend's loopback
    /// port, with the model both sides bind.
    /// </summary>
    internal static class PMCRdClient
    {
        private static ILog Logger => Log.GetLog(nameof(PMCRdClient));

        /// <summary>
        /// Connects for the lifetime, tells the backend the client's mode and answers its requests
        /// (init scripts and the process environment); the task ends once the backend's model is
        /// there.
        /// </summary>
        public static async Task<RdPsModuleBackendModel> InitializeAsync(int port, RdPmcMode mode, Lifetime lifetime)
        {
            Logger.Info($"Connecting to the backend on port {port}...");
            var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "PMCPsModuleClient");
            var wire = new SocketWire.Client(lifetime, scheduler, port, "PMCPsModuleClient");
            var protocol = new Protocol("PMCPsModuleClient", new Serializers(), new Identities(IdKind.Client), scheduler,
                wire, lifetime);
            var model = new RdPsModuleBackendModel(lifetime, protocol);

            model.ExecuteInitScript.SetAsync(async (requestLifetime, request) =>
            {
                await ScriptExecutionDispatcher.EnqueueAndWaitAsync(requestLifetime, request);
                return Core.Unit.Instance;
            });
            model.GetEnvironmentVariable.SetSync(Environment.GetEnvironmentVariable);
            model.SetEnvironmentVariable.SetSync(args =>
            {
                Environment.SetEnvironmentVariable(args.Variable, args.Value);
                return Core.Unit.Instance;
            });
            model.PmcMode.Value = mode;

            await model.Connected.NextValueAsync(lifetime, connected => connected);
            Logger.Info($"Connected to the backend, session {model.SessionId.Value}");
            return model;
        }
    }
}
