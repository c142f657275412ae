/*
 * Connects the backend to an editor-side plugin over an Rd socket protocol and hands that
 * connection to every registered model binder. After construction, a queued step collects the
 * binders and starts watching Library/RiderFlowProtocolInstance.json under the solution directory.
 * A connection is made only when that file exists, has a new modification time, and the build.txt
 * version matches the RIDERFLOW_VERSION environment variable. Each attempt starts a new session
 * lifetime, which ends the previous one, so at most one session is live. Binders bind their models
 * when the wire connects, and other components read the models through GetModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.changes;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Settings;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Util;

namespace JetBrains.RiderFlow.BackendHost
{
    [SolutionComponent]
    public partial class UnityProtocolController
    {
        private readonly Lifetime myLifetime;
        private readonly IScheduler myDispatcher;
        private readonly IShellLocks myShellLocks;
        private readonly ISolution mySolution;
        private readonly IFileSystemTracker myFileSystemTracker;
        
        private IEnumerable<IRiderFlowModelBinder> myBinders;

        private readonly UnitySolutionModelBinder myUnitySolutionModelBinder;
        public IViewableProperty<bool> UnityConnectionAlive
        {
            get { return myUnitySolutionModelBinder.UnityConnectionAlive; }
        }

        private readonly ILogger myLogger;
        private readonly SequentialLifetimes mySessionLifetimes;
        private readonly string myVersion;
        private readonly FileSystemPath myPluginPath;
        
        /// <summary>
        /// Modification time, in ticks, of the protocol file that was last used for a connection; 0
        /// until the first one. An unchanged file is not reconnected.
        /// </summary>
        private long myLastTimestamp = 0;

        public UnityProtocolController(Lifetime lifetime, IScheduler dispatcher, IShellLocks shellLocks,
            ISolution solution, IFileSystemTracker fileSystemTracker,
            UnitySolutionModelBinder unitySolutionModelBinder, ILogger logger)
        {
            myVersion = Environment.GetEnvironmentVariable("RIDERFLOW_VERSION");
            var productDir = Environment.GetEnvironmentVariable("RIDERFLOW_PATH");
            // Points at build.txt inside the directory named by RIDERFLOW_PATH; its text is
            // compared with myVersion before connecting.
            myPluginPath = FileSystemPath.Parse(productDir).Combine("build.txt");

            myLifetime = lifetime;
            myDispatcher = dispatcher;
            myShellLocks = shellLocks;

            mySolution = solution;
            myFileSystemTracker = fileSystemTracker;
            myUnitySolutionModelBinder = unitySolutionModelBinder;
            myLogger = logger;
            // Each Next() call terminates the previous session's lifetime, closing its wire and
            // everything bound under it.
            mySessionLifetimes = new SequentialLifetimes(lifetime);

            // Binder lookup and protocol setup run later on the queued thread rather than in the
            // constructor; GetModel depends on myBinders being set here.
            myShellLocks.Queue(lifetime, "QueueProtocolInit", () =>
            {
                myBinders = mySolution.GetComponents<IRiderFlowModelBinder>();
                InitUnityProject();
            });
        }

        private void InitUnityProject()
        {
            var protocolInstancePathDefault = mySolution.SolutionDirectory.Combine("Library/RiderFlowProtocolInstance.json");
            // Later changes to the file go to OnChangeAction; the direct call below handles a file
            // that already exists at startup.
            myFileSystemTracker.AdviseFileChanges(myLifetime, protocolInstancePathDefault, OnChangeAction);
            CreateProtocols(protocolInstancePathDefault);
        }

        public T GetModel<T>() where T : class
        {
            // Asks every binder for a T and keeps the non-null answers; one binder is expected to
            // supply it, and NotNull asserts that a model was found.
            return myBinders.Select(b => b.GetModel<T>()).Where(m => m != null).SingleItem().NotNull();
        }

        /// <summary>
        /// Each check below returns without logging, so a missing file, a stale timestamp, a
        /// version mismatch or bad content leaves any current session untouched.
        /// </summary>
        private void CreateProtocols(VirtualFileSystemPath protocolInstancePath)
        {
            if (!protocolInstancePath.ExistsFile)
            {
                return;
            }

            if (myLastTimestamp == protocolInstancePath.FileModificationTimeUtc.Ticks)
            {
                return;
            }

            if (!myPluginPath.ExistsFile)
            {
                return;
            }

            var pluginCommit = myPluginPath.ReadAllText2().Text;
            // The comparison ignores case, so a build.txt containing "ABC123" matches
            // RIDERFLOW_VERSION=abc123.
            if (!pluginCommit.Equals(myVersion, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // The file holds only the port number; int.TryParse allows surrounding whitespace by
            // default, so "55123\n" gives port 55123.
            if (!int.TryParse(protocolInstancePath.ReadAllText2().Text, out var port))
            {
                return;
            }

            myLogger.Info($"RiderFlow protocol port {port}");

            try
            {
                var lifetime = mySessionLifetimes.Next();

                var wire = new global::JetBrains.Rd.Impl.SocketWire.Client(lifetime, myDispatcher, port, "UnityClient");
                wire.BackwardsCompatibleWireFormat = true;

                // The timestamp is recorded only after the wire is created, so an exception thrown
                // before this point lets the same file be tried again.
                myLastTimestamp = protocolInstancePath.FileModificationTimeUtc.Ticks;

                var protocol = new JetBrains.Rd.Impl.Protocol("UnityEditorPlugin", new Serializers(),
                    new Identities(IdKind.Client), myDispatcher, wire, lifetime);
                // Models that are out of sync with the other side do not throw; the empty handler
                // only consumes the event.
                protocol.ThrowErrorOnOutOfSyncModels = false;
                protocol.OutOfSyncModels.AdviseOnce(lifetime, e => { });

                wire.Connected.WhenTrue(lifetime, lf =>
                {
                    // When heartbeats stop, the whole session ends; the same file will not
                    // reconnect until its modification time changes.
                    wire.HeartbeatAlive.WhenFalse(lf, _ => { mySessionLifetimes.TerminateCurrent(); });

                    myLogger.Info("WireConnected.");
                    foreach (var binder in myBinders)
                    {
                        // Binders receive the per-connection lifetime, which ends on disconnect or
                        // session termination.
                        binder.Bind(lf, protocol);
                    }
                });
            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown, so a broken attempt does not stop the file
                // watcher.
                myLogger.Error(e);
            }
        }
    }
}
