/*
 * Runs a cmdlet whose work happens on the IDE backend. Each PowerShell phase sends the current
 * input, starts the matching backend phase, and then drains a queue of PowerShell operations on
 * the pipeline thread until the backend ends that phase. Backend requests to write, prompt or
 * resolve paths arrive from the protocol and are queued, because cmdlet and session-state calls
 * belong on the pipeline thread. One lifetime, nested in the module's, owns the queue and every
 * subscription; EndProcessing, StopProcessing or a backend error ends it.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Host;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.PMC.PowerShell.Execution;
using JetBrains.Rider.PMC.PowerShell.Model;
using JetBrains.Rider.PMC.PowerShell.Util;

namespace JetBrains.Rider.PMC.PowerShell.Cmdlets
{
    /// <summary>
    /// A cmdlet that the IDE backend carries out: it asks the backend for a processing session,
    /// sends its input and starts each phase there, and meanwhile does on the pipeline thread what
    /// the backend asks of PowerShell (writing output and messages, prompts, paths, init scripts)
    /// until the backend ends the phase.
    /// </summary>
    public abstract class RdCmdlet : PSCmdlet
    {
        private static ILog Logger => Log.GetLog(nameof(RdCmdlet));

        /// <summary>
        /// Owns the queue and all session subscriptions; terminating it drops them all at once.
        /// </summary>
        private LifetimeDefinition _lifetimeDef;
        private PowerShellOperationsQueue _operations;
        private CmdletProcessingSession _session;
        private readonly Stopwatch _stopwatch = new();
        /// <summary>
        /// Set when the backend raises TerminateProcessing; every later phase is then skipped.
        /// </summary>
        private bool _processingTerminated;

        protected abstract CmdletProcessingSession GetProcessingSession();

        protected abstract PowerShellInputData GetInputData();

        /// <summary>
        /// Whether the time the cmdlet took is left out of the log.
        /// </summary>
        protected virtual bool IsLoggingTimeDisabled => false;

        protected override void BeginProcessing()
        {
            _stopwatch.Start();
            _lifetimeDef = PsModuleExecutionContext.Lifetime.CreateNested();
            _operations = new PowerShellOperationsQueue(_lifetimeDef.Lifetime);
            _session = GetProcessingSession();
            // Handlers are attached before the first phase starts, so requests sent during
            // BeginProcessing already find a handler.
            AdviseSession(_lifetimeDef.Lifetime, _session);
            RunPhase(_session.BeginProcessing);
        }

        /// <summary>
        /// Runs once per pipeline record, so GetInputData picks up the values bound from that
        /// record.
        /// </summary>
        protected override void ProcessRecord() => RunPhase(_session.ProcessRecord);

        protected override void EndProcessing()
        {
            try
            {
                RunPhase(_session.EndProcessing);
            }
            finally
            {
                // Runs even when the phase throws, so the queue and subscriptions never outlive
                // the cmdlet.
                _lifetimeDef.Terminate();
                if (!IsLoggingTimeDisabled)
                    Logger.Info($"{MyInvocation.MyCommand.Name} took {_stopwatch.ElapsedMilliseconds} ms");
            }
        }

        protected override void StopProcessing()
        {
            // The null checks cover a stop that arrives before BeginProcessing has set these
            // fields.
            _session?.ExecutionCancelled();
            _operations?.Stop();
            _lifetimeDef?.Terminate();
        }

        /// <summary>
        /// Sends the input as it is bound now, starts the phase on the backend and serves its
        /// requests until the backend ends it; an error it ends with stops the cmdlet.
        /// </summary>
        private void RunPhase(CmdletProcessingMethod phase)
        {
            if (_processingTerminated) return;

            // Input is sent before Start so the backend reads this phase's parameter values.
            _session.InputData.Value = GetInputData();
            string error = null;
            using (var phaseLifetime = _lifetimeDef.Lifetime.CreateNested())
            {
                // The End handler lives only for this phase. It keeps the message, where null
                // means success, and stops the queue, which is what lets StartProcessing return.
                phase.End.Advise(phaseLifetime.Lifetime, message =>
                {
                    error = message;
                    _operations.Stop();
                });
                phase.Start();
                _operations.StartProcessing();
            }

            // If the queue cannot be restarted for the next phase, the cmdlet reports a stopped
            // pipeline instead of going on.
            if (!_operations.TryRestart())
                throw new PipelineStoppedException();

            if (error == null) return;
            // The lifetime is ended before throwing, so the queue and subscriptions are released
            // even though no later phase runs.
            _lifetimeDef.Terminate();
            ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(error), "PackageManagerConsoleError",
                ErrorCategory.NotSpecified, null));
        }

        private void AdviseSession(Lifetime lifetime, CmdletProcessingSession session)
        {
            // Output handlers only enqueue; WriteObject then runs on the pipeline thread while the
            // queue is processed.
            session.WriteObject.Advise(lifetime, value => _operations.Enqueue(() => WriteObject(value.FromRd())));
            // Passing true enumerates the list, so each item goes down the pipeline separately.
            session.WriteObjects.Advise(lifetime, values =>
                _operations.Enqueue(() => WriteObject(values.Select(v => v.FromRd()).ToList(), true)));
            session.WriteMessage.Advise(lifetime, message => _operations.Enqueue(() => WriteMessage(message)));
            session.TerminateProcessing.Advise(lifetime, _ => _processingTerminated = true);

            // Matching needs no PowerShell state, so it is answered synchronously on the calling
            // thread.
            session.GetMatches.SetSync(args => WildcardUtility.GetMatches(args.Names, args.NameToMatch)?.ToList());
            // Each async handler queues its work and completes the backend's request with the
            // result once the pipeline thread has run it.
            session.GetAbsolutePath.SetAsync((_, path) =>
                _operations.EnqueueAndWaitAsync(() => SessionState.Path.GetUnresolvedProviderPathFromPSPath(path)));
            session.TryTranslatePSPath.SetAsync((_, path) =>
                _operations.EnqueueAndWaitAsync(() => PSUtility.TryTranslatePSPath(SessionState, path)));
            session.CreatePrompt.SetAsync((_, prompt) => _operations.EnqueueAndWaitAsync(() => Prompt(prompt)));
            session.ExecuteInitScript.SetAsync((_, request) => _operations.EnqueueAndWaitAsync(() =>
            {
                ScriptExecutionDispatcher.ExecuteScriptWithLogging(request.FromRd());
                return Unit.Instance;
            }));
        }

        private void WriteMessage(PowerShellMessage message)
        {
            switch (message.Level)
            {
                case RdMessageLevel.Verbose:
                    WriteVerbose(message.Message);
                    break;
                case RdMessageLevel.Debug:
                    WriteDebug(message.Message);
                    break;
                case RdMessageLevel.Warning:
                    WriteWarning(message.Message);
                    break;
                case RdMessageLevel.Error:
                    WriteError(new ErrorRecord(new InvalidOperationException(message.Message), "PackageManagerConsoleError",
                        ErrorCategory.NotSpecified, null));
                    break;
                default:
                    // Any other level goes out as information tagged PSHOST, the tag Write-Host
                    // uses, so the host shows it.
                    WriteInformation(new HostInformationMessage { Message = message.Message }, new[] { "PSHOST" });
                    break;
            }
        }

        private int Prompt(PowerShellPrompt prompt)
        {
            var choices = new Collection<ChoiceDescription>(
                prompt.Choices.Select(c => new ChoiceDescription(c.Label, c.HelpMessage)).ToList());
            // Returns the index of the chosen choice, which goes back to the backend as the
            // prompt's answer.
            return Host.UI.PromptForChoice(prompt.Caption, prompt.Message, choices, prompt.DefaultChoice);
        }
    }
}
