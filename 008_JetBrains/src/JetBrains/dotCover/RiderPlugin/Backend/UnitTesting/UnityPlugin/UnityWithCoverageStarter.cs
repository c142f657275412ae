/*
 * Launches the Unity editor so that a coverage service is attached to it, and runs concurrent
 * launch requests one after another. Start chains each request onto the previous task and raises
 * IsBusy while the request runs. StartInternal returns early when a service is already connected
 * and no restart was asked for. Otherwise it checks the request's condition, exits any running
 * editor, starts the service with the editor's command line, waits for the editor to connect and
 * confirms the service connection, all while a background progress indicator is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.UI.Controls;
using JetBrains.DataFlow;
using JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin.Controllers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Unity;
using JetBrains.Util;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin
{
    [SolutionComponent]
    internal class UnityWithCoverageStarter : IUnityWithCoverageStarter
    {
        private const string Separator = " ";
        private const string StartUnityIndicatorMessage = "Start Unity Editor with Coverage";
        private const string RestartUnityIndicatorMessage = "Restart Unity Editor with Coverage";
    
        private readonly Lifetime myLifetime;
        private readonly IUnityController myUnityController;
        private readonly IRiderUnityCoverageController myUnityCoverageController;
        private readonly IBackgroundProgressIndicatorManager myIndicatorManager;
        private readonly IThreading myThreading;

        private readonly object mySyncObj = new();
        /// <summary>
        /// Tail of the request chain; it starts as a completed false task, so the first Start runs
        /// at once.
        /// </summary>
        private Task<bool> myUnityTask = Task.FromResult(false);

        public UnityWithCoverageStarter(Lifetime lifetime,
                                        [NotNull] IUnityController unityController,
                                        [NotNull] IRiderUnityCoverageController unityCoverageController,
                                        [NotNull] IBackgroundProgressIndicatorManager indicatorManager,
                                        [NotNull] IThreading threading)
        {
            myLifetime = lifetime;
            myUnityController = unityController;
            myUnityCoverageController = unityCoverageController;
            myIndicatorManager = indicatorManager;
            myThreading = threading;
            
            IsBusy = new Property<bool>(lifetime, $"{nameof(UnityWithCoverageStarter)}.{nameof(IsBusy)}");
        }

        public IProperty<bool> IsBusy { get; }

        public Task<bool> Start(StartUnityRequest request)
        {
            // The lock makes reading and replacing the tail atomic, so simultaneous calls queue
            // behind each other; the previous result or fault is ignored, and Unwrap turns the
            // async lambda's nested task into the Task<bool> returned.
            lock (mySyncObj)
                return myUnityTask = myUnityTask.ContinueWith(async _ =>
                {
                    try
                    {
                        // The finally block clears IsBusy even when the start throws.
                        IsBusy.SetValue(true);
                        return await StartInternal(request).ConfigureAwait(false);
                    }
                    finally
                    {
                        IsBusy.SetValue(false);
                    }
                }, myLifetime, TaskContinuationOptions.None, myThreading.Tasks.Scheduler).Unwrap();
        }

        public async Task<bool> StartInternal(StartUnityRequest request)
        {
            // The intersection ends the work when either the request's lifetime or the component's
            // lifetime ends.
            var lifetime = request.Lifetime.IsEternal
                ? myLifetime
                : request.Lifetime.Intersect(myLifetime);

            // A restart request skips this shortcut and launches a new editor even when a
            // connected one exists.
            if (await UnityServiceIsConnected(lifetime).ConfigureAwait(false) && !request.ExitFromOldProcess)
                return true;
            
            // A missing condition counts as true; a false condition returns false without
            // launching anything.
            var condition = request.Condition?.Invoke() ?? true;

            return condition && await StartUnityAndShowIndicator(lifetime, request.ExitFromOldProcess, request.UnityExtraArgument).ConfigureAwait(false);
        }

        private Task<bool> StartUnityAndShowIndicator(Lifetime lifetime,
                                                      bool exitFromOldProcess,
                                                      IReadOnlyList<string>? unityExtraArguments)
        {
            // The nested lifetime lets the indicator close as soon as the launch finishes, while
            // still ending with the outer lifetime.
            var indicatorLifetimeDefinition = lifetime.CreateNested();
            var task = StartUnityAndWaitConnection(lifetime, unityExtraArguments);
            var indicatorMessage = exitFromOldProcess ? RestartUnityIndicatorMessage : StartUnityIndicatorMessage;
            ShowIndicator(indicatorLifetimeDefinition, indicatorMessage, task);
            return task;
        }

        private async Task<bool> StartUnityAndWaitConnection(Lifetime lifetime, IReadOnlyList<string>? unityExtraArguments)
        {
            // A running editor is exited first, because the service then starts the editor itself
            // from the command line.
            if (myUnityController.TryGetUnityProcessId() != null)
                await myUnityController.ExitUnityAsync(lifetime, true).ConfigureAwait(false);

            var (fileName, arguments) = GetCommandLine(unityExtraArguments);
            myUnityCoverageController.StartUnityCoverageService(fileName, arguments);
            // The result is whether the service attaches to the process id of the editor that
            // connects.
            var unityPid = await myUnityController.WaitConnectedUnityProcessId(lifetime).ConfigureAwait(false);
            return await myUnityCoverageController.EnsureUnityCoverageServiceIsConnected(lifetime, unityPid).ConfigureAwait(false);
        }

        private void ShowIndicator(LifetimeDefinition lifetimeDef, string title, Task task)
        {
            // The indicator is created under the main-thread guard and stays visible until
            // lifetimeDef is terminated.
            myThreading.Tasks.StartNew(myLifetime, Scheduling.MainGuard, () =>
                myIndicatorManager.CreateBackgroundProgress(lifetimeDef.Lifetime, title));

            // Once the launch task completes, in any state, the nested lifetime is terminated if
            // it is still alive, which removes the indicator.
            task.ContinueWith(_ =>
            {
                if (lifetimeDef.Status == LifetimeStatus.Alive)
                    myThreading.ExecuteOrQueue(lifetimeDef.Lifetime, "StartUnity_TerminateLifetime", lifetimeDef.Terminate);
            }, myLifetime);
        }

        private async Task<bool> UnityServiceIsConnected(Lifetime lifetime)
        {
            // With no known editor process there is nothing to be connected to, so the service is
            // not queried.
            var unityPid = myUnityController.TryGetUnityProcessId();
            if (unityPid == null)
                return false;
            return await myUnityCoverageController.EnsureUnityCoverageServiceIsConnected(lifetime, unityPid.Value).ConfigureAwait(false);
        }

        private (string, string) GetCommandLine(IReadOnlyList<string>? unityExtraArguments)
        {
            // The first element is the executable and the rest are its arguments; fewer than two
            // elements throws, which faults the start task.
            var commandline = myUnityController.GetUnityCommandline();
            if (commandline is null || commandline.Length < 2)
                throw new InvalidOperationException();

            var restCommand = string.Join(Separator, commandline.Skip(1));
            if (unityExtraArguments.IsNullOrEmpty())
                return (commandline.First(), restCommand);

            // Only the extra arguments are quoted: ["Unity.exe", "-projectPath", "C:\p"] with
            // extra ["-batch"] gives ("Unity.exe", "-projectPath C:\p -batch").
            var unityParameters = string.Join(Separator, unityExtraArguments.Select(CommandLineUtil.QuoteIfNeeded));
            restCommand += Separator + unityParameters;
            return (commandline.First(), restCommand);
        }
    }
}
