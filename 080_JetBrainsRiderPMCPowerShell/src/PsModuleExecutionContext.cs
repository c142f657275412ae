/*
 * Holds the module's process-wide state in static members: one shared lifetime, the client mode,
 * the backend protocol model and a DTE implementation. Initialize runs the async setup to
 * completion. That setup parses the mode, starts the protocol client connection, and patches the
 * host and initializes the script dispatcher while the connection is still pending. It then awaits
 * the backend model. In Terminal mode it also creates the selection manager and waits for
 * selectable items before it starts the DTE host and builds the DTE model. Terminate ends the
 * shared lifetime.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.EnvDTE.Client;
using JetBrains.EnvDTE.Client.Impl;
using JetBrains.Lifetimes;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;
using JetBrains.Rider.PMC.PowerShell.Execution;
using JetBrains.Rider.PMC.PowerShell.Model;
using JetBrains.Rider.PMC.PowerShell.Util;

namespace JetBrains.Rider.PMC.PowerShell
{
    public static class PsModuleExecutionContext
    {
        /// <summary>
        /// Nested in the eternal lifetime so that Terminate can end it on its own; the log factory,
        /// RD client, item wait and DTE connection are all bound to it.
        /// </summary>
        private static readonly LifetimeDefinition LifetimeDef = Lifetime.Eternal.CreateNested();
        private static DteProtocolModel _dteProtocolModel;
        private static DteImplementation _dteImplementation;

        /// <summary>
        /// Fetched from Log on every access rather than cached.
        /// </summary>
        public static ILog Logger => Log.GetLog("PsModuleExecutionContext");
        public static Lifetime Lifetime { get; } = LifetimeDef.Lifetime;

        /// <summary>
        /// Throws until InitializeDTEAsync has finished, so project conversions that resolve
        /// through DTE fail before then.
        /// </summary>
        public static DteImplementation DTE =>
            _dteImplementation ?? throw new InvalidOperationException("DTE model is not initialized yet");

        /// <summary>
        /// Stays null until the RD client task completes inside InitializeAsync.
        /// </summary>
        public static RdPsModuleBackendModel BackendModel { get; private set; } = null;

        public static RdPmcMode PmcMode { get; private set; }
        public static TerminalItemSelectionManager TerminalItemSelectionManager { get; private set; }

        [UsedImplicitly]
        public static void ConfigureLogger(string logPath)
        {
            Log.DefaultFactory = new FileLogFactory(logPath, Lifetime);
        }

        [UsedImplicitly]
        public static void Initialize(int port, string mode, System.Management.Automation.Host.PSHost host, int majorVersion)
        {
            // Blocks the caller on the whole async setup; GetResult rethrows the original
            // exception rather than an AggregateException.
            InitializeAsync(port, mode, host, majorVersion).GetAwaiter().GetResult();
        }
        
        [UsedImplicitly]
        public static void Terminate()
        {
            // Calls after the first termination return here, so the lifetime is terminated once.
            if (LifetimeDef.Status != LifetimeStatus.Alive)
                return;

            Logger.Info("Terminating the PS module execution context...");
            LifetimeDef.Terminate();
        }

        private static async Task InitializeAsync(int port, string mode,
            System.Management.Automation.Host.PSHost host, int majorVersion)
        {
            Logger.Info("Initializing the PS module execution context...");

            InitializePmcMode(mode);

            // Started before patching the host and the dispatcher so that the connection proceeds
            // while they run; the task is awaited only afterwards.
            var task = PMCRdClient.InitializeAsync(port, PmcMode, Lifetime);

            PMCHost.PatchHost(host, majorVersion);
            ScriptExecutionDispatcher.Initialize();

            BackendModel = await task;

            if (PmcMode == RdPmcMode.Terminal)
            {
                TerminalItemSelectionManager = new TerminalItemSelectionManager(BackendModel);

                // Resumes only when SelectableItemsAvailable takes the value true; if the shared
                // lifetime ends first, the wait does not complete normally.
                await BackendModel.SelectableItemsAvailable.NextValueAsync(Lifetime, v => v);
            }

            // DTE setup calls through BackendModel, so it must run after the await above.
            await InitializeDTEAsync();
        }

        private static async Task InitializeDTEAsync()
        {
            // Asks the backend to start the EnvDTE host and uses its reply to open the DTE
            // connection.
            var dteStarter = await BackendModel.StartEnvDteHost.Start(Lifetime, Unit.Instance);

            Logger.Verbose("Initializing the PS module DTE model...");
            _dteProtocolModel = new ConnectionManager(LifetimeDef.Lifetime, dteStarter).Model;
            _dteImplementation = new DteImplementation(_dteProtocolModel);
        }

        private static void InitializePmcMode(string mode)
        {
            // Matching is exact and case-sensitive, so "terminal" or null falls to the discard arm
            // and throws.
            PmcMode = mode switch
            {
                "Terminal" => RdPmcMode.Terminal,
                "UI" => RdPmcMode.UI,
                _ => throw new InvalidOperationException($"Unknown client location: {mode}")
            };

            Logger.Info($"Starting {PmcMode} PMC client...");
        }
    }
}
