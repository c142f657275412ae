/*
 * Runs the dotMemory UI as an offscreen Avalonia application that talks to a backend and to Rider
 * through protocol models. The overrides register those models in a shared global scope. They also
 * fill static UI singletons and answer requests for profiling, taking snapshots and closing
 * workspaces. Both profiling and snapshot requests start a workspace by setting the Value of one
 * shared data controller on the UI thread. The IDE's current theme is mapped onto the local theme
 * loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using Avalonia;
using BeatyBit.Armature;
using JetBrains.DataFlow;
using JetBrains.AvaloniaExternal.Core.Arguments;
using JetBrains.AvaloniaExternal.Core.Startup;
using JetBrains.AvaloniaExternal.Host.BaseControls;
using JetBrains.AvaloniaExternal.Host.Extensions;
using JetBrains.AvaloniaExternal.Host.Startup;
using JetBrains.Application.Threading;
using JetBrains.Annotations;
using JetBrains.Rider.Model.BackgroundTask;
using Avalonia.Controls;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Core;
using JetBrains.dotMemory.Assembler;
using JetBrains.dotMemory.Avalonia.GUI.Common;
using JetBrains.dotMemory.Core;
using JetBrains.dotMemory.Model.Interface;
using JetBrains.dotMemory.Presentation.Standalone.ProfilingSession.Workspace;
using JetBrains.dotMemory.Profiling.v1;
using JetBrains.dotMemory.StandaloneComponents.Assembler.Scoping;
using JetBrains.DotMemory.Rider.GUI;
using JetBrains.DotMemory.Rider.GUI.ViewModels;
using JetBrains.DotMemory.Rider.GUI.Views.Home;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Profiler;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Home.GUI.Avalonia.Services;
using JetBrains.Profiler.Home.Presentation.Assembler.Scoping;
using JetBrains.Profiler.Home.Presentation.Interface.Services;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.UiExtensions;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.Profiler.Windows.HostParameters;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Profiler.Windows.Options;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Dialog;
using JetBrains.Rider.Model.MessageBox;
using JetBrains.Rider.Model.Notifications;
using JetBrains.Serialization;
using JetBrains.UI.Avalonia.OldTheming;
using JetBrains.Util;

namespace JetBrains.Profilers
{
  /// <summary>
  /// Each override receives the protocol models or lifetimes and wires them into myGlobalScope, so
  /// services created later from that scope can resolve them.
  /// </summary>
  public class DotMemoryAppLauncher : OffscreenApplicationLauncherWithRenderer<DotMemoryBackendModel, DotMemoryRiderModel>
  {
    /// <summary>
    /// Acts as the service container: Builder.Treat registers instances, and Create resolves
    /// services, including the scope factories used below.
    /// </summary>
    private readonly StandaloneGlobalScope myGlobalScope;
    private readonly IIconHost myIconHost;
    private readonly HostProcess myHostProcess;
    private readonly IThemeLoader myThemeLoader;
    
    /// <summary>
    /// Returns true; this class then follows theme changes itself through the CurrentTheme
    /// subscription in InitializeAvaloniaMachinery.
    /// </summary>
    protected override bool SuppressThemeSubscription => true;
    
    public DotMemoryAppLauncher(Lifetime lifetime,
      [NotNull] StandaloneGlobalScope globalScope,
      [NotNull] IThemeLoader themeLoader,
      ExternalProcessArguments processArguments,
      ExternalProcessAvaloniaArguments processAvaloniaArguments,
      [NotNull] IThreading threading,
      [NotNull] Action terminationCleanup,
      [NotNull] IIconHost iconHost,
      HostProcess hostProcess,
      bool isInternal
    ) : base(lifetime, threading, terminationCleanup, processArguments, processAvaloniaArguments, isInternal)
    {
      myThemeLoader = themeLoader ?? throw new ArgumentNullException(nameof(themeLoader));
      myGlobalScope = globalScope ?? throw new ArgumentNullException(nameof(globalScope));
      myIconHost = iconHost ?? throw new ArgumentNullException(nameof(iconHost));
      // Unlike the three fields above, hostProcess is stored as given without a null check and is
      // only passed on to InitializeRider.
      myHostProcess = hostProcess;
    }

    protected override void ConfigureBackendModel(DotMemoryBackendModel backendAppModel, Lifetime lifetime)
    {
      DotMemoryProtocolModel.InitializeBackend(backendAppModel, lifetime);
      // Registered before the Create calls below, so anything they resolve that depends on
      // DotMemoryBackendModel receives this exact instance.
      myGlobalScope.Builder.Treat<DotMemoryBackendModel>().AsCreatedWith(() => backendAppModel);
      
      var hostManager = myGlobalScope.Create<IHostManager>();
      // Shared channel for starting workspaces: each assignment to Value hands over a
      // WorkspaceOrigin with a handler that logs exceptions; both Profile and GetSnapshot publish
      // through it.
      var profileNotifier = myGlobalScope.Create<IDataController<WithCatch<WorkspaceOrigin>>>();
      backendAppModel.Profile.Advise(lifetime, cfgPath =>
      {
        var doc = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the config file are not
        // fetched while loading.
        doc.XmlResolver = null;
        doc.Load(cfgPath);
        var profileConfiguration = new ProfileConfiguration();
        profileConfiguration.ReadFromXml(hostManager, doc.DocumentElement);

        // The XML is read on the protocol callback's thread; only building the WorkspaceOrigin and
        // publishing it is posted to the UI thread.
        Avalonia.Threading.Dispatcher.UIThread.Post(() =>
        {
          var wsOrigin = new WorkspaceOrigin(profileConfiguration);
          profileNotifier.Value = new WithCatch<WorkspaceOrigin>(wsOrigin,
            exception => ILoggerEx.LogException(Logger, exception));
        });
      });

      // The returned task completes inside GetSnapshot, not here; every host the provider pushes
      // triggers another GetSnapshot call with the same tcs, which is why completion there uses
      // TrySetResult.
      backendAppModel.GetSnapshot.SetAsync<int, Unit>((lt, pid) =>
      {
        var tcs = new TaskCompletionSource<Unit>();
        myGlobalScope.Create<IAppBrowserScopeFactory>()
          .Create<IProfileItemScope>()
          .Create<IHostProvider>()
          .Provider
          .SubscribeSafe(lt, host => GetSnapshot(lt, tcs, pid, host, profileNotifier));

        return tcs.Task;
      });
    }

    private void GetSnapshot(Lifetime lt, TaskCompletionSource<Unit> tcs, int pid, IHost host, IDataController<WithCatch<WorkspaceOrigin>> profileNotifier)
    {
      // Searches every attachable process, this one included; an unknown pid or a process with no
      // detected runtime completes the task at once without taking a snapshot.
      var p = host.GetProcessesToAttach(includeSelf: true, includeRunningEverywhere: true).FirstOrDefault(p => p.ProcessId == pid);
      if (p == null || p.Runtimes.Length == 0)
      {
        tcs.TrySetResult(Unit.Instance);
        return;
      }

      // Only the first runtime is attached to; for a process reporting two runtimes, Runtimes[1]
      // is ignored.
      var rt = p.Runtimes[0];
      var configuration = new ProfileConfiguration
      {
        HostParameters = new LocalHostParameters(),
        HostOptions = new HostOptions(),
        CoreOptions = new CoreOptions(),
        Info = new MemoryInfo {CollectFinalizers = true
        },
        Argument = new AttachArgument
        {
          DisplayArguments = p.CommandLine,
          DisplayName = p.GetPresentableName(),
          ProcessId = p.ProcessId,
          RuntimeType = rt.Type,
          RuntimeVersion = rt.Version,
        }
      };

      Avalonia.Threading.Dispatcher.UIThread.Post(() =>
      {
        var wsOrigin = new WorkspaceOrigin(configuration);
        // The task completes on the first mode change whose new value is anything other than
        // Profile, for example after detaching; a change without a new value is ignored.
        wsOrigin.RunningMode.Change.Advise(lt, change =>
        {
          if (!change.HasNew) return;
          else if (change.New == RunningMode.Profile)
          {
            var gotSnapshot = false;
            // Reacts each time CommandsAreReady becomes (true, commands): the first time it takes
            // a snapshot, and any later ready signal detaches instead. gotSnapshot is shared by
            // these callbacks and only read or written inside posts to the UI thread.
            wsOrigin.CommandsAreReady.Change.AdviseOnUiThreadConditionally(lt,
              args => args.HasNew && args.New.Item1,
              args =>
              {
                Avalonia.Threading.Dispatcher.UIThread.Post(() =>
                {
                  if (!gotSnapshot)
                  {
                    gotSnapshot = true;
                    args.New.Item2.GetSnapshotCommand.Execute(null);
                  }
                  else
                  {
                    args.New.Item2.DetachCommand.Execute(null);
                  }
                });
              });
          }
          else tcs.TrySetResult(Unit.Instance);
        });

        // The subscriptions above are made before the origin is published, so mode changes that
        // follow publication reach them.
        profileNotifier.Value = new WithCatch<WorkspaceOrigin>(wsOrigin,
          exception => ILoggerEx.LogException(Logger, exception));
      });
    }

    protected override void ConfigureRiderModels(DotMemoryRiderModel riderAppModel, DialogModel dialogModel,
      NotificationsModel notificationsModel, MessageBoxModel messageBoxModel,
      BackgroundTasksModel backgroundTasksModel, Lifetime lifetime)
    {
      // Exposes the Rider connection lifetime through the static ProcessLifetime holder.
      ProcessLifetime.Value = lifetime;
      DotMemoryProtocolModel.InitializeRider(riderAppModel, dialogModel, notificationsModel, myHostProcess, lifetime
      );

      // Makes each Rider-side model and the icon host resolvable from the global scope for
      // components created afterwards.
      myGlobalScope.Builder.Treat<DotMemoryRiderModel>().AsCreatedWith(() => riderAppModel);
      myGlobalScope.Builder.Treat<DialogModel>().AsCreatedWith(() => dialogModel);
      myGlobalScope.Builder.Treat<NotificationsModel>().AsCreatedWith(() => notificationsModel);
      myGlobalScope.Builder.Treat<MessageBoxModel>().AsCreatedWith(() => messageBoxModel);
      myGlobalScope.Builder.Treat<BackgroundTasksModel>().AsCreatedWith(() => backgroundTasksModel);
      myGlobalScope.Builder.Treat<IIconHost>().AsCreatedWith(() => myIconHost);

      // Fills process-wide statics from the global scope; code that reads StaticUiElements sees
      // these instances only after this method has run.
      StaticUiElements.IsInRider = true;
      StaticUiElements.ActionRunner = myGlobalScope.Create<JetBrains.UI.Avalonia.Actions.IAvaloniaActionRunner>();
      StaticUiElements.ThemeLoader = myGlobalScope.Create<IThemeLoader>();
      StaticUiElements.DialogService = myGlobalScope.Create<JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs.IDialogService>();

      var openedWorkspaces = myGlobalScope.Create<CurrentDmInstanceOpenedWorkspaces>();
      // The handler blocks on tcs.Task.Result until the posted check has run on the UI thread. It
      // answers false only when the path parses, a workspace with that path is open, and that
      // workspace reports it cannot safely close its single tab. An unparsable path or a workspace
      // that is not open gives true.
      riderAppModel.CanCloseWorkspace.Set((_, workspacePath) =>
      {
        var tcs = new TaskCompletionSource<bool>();
        Avalonia.Threading.Dispatcher.UIThread.Post(() =>
        {
          var wsPath = FileSystemPath.TryParse(workspacePath);
          if (wsPath != FileSystemPath.Empty &&
              openedWorkspaces.TryGetWorkspace(wsPath, out var workspace) &&
              !workspace.CanSafelyCloseSingleTab())
          {
            tcs.SetResult(false);
            return;
          }

          tcs.SetResult(true);
        });

        return tcs.Task.Result;
      });
    }

    protected override IEnumerable<MainToolWindowControl> CreateMainViews(Lifetime lifetime)
    {
      // PublishGlobalXamlResources is created only for its effect and before any view, so the
      // views can find the shared XAML resources.
      var root = myGlobalScope.Create<IAppBrowserScopeFactory>();
      root.Create<PublishGlobalXamlResources>();
      
      // Both tool windows are built on this one view model instance.
      var mainRiderViewModel = root.Create<MainRiderViewModel>();
      yield return new RunningProcessesRiderView(mainRiderViewModel);
      yield return new RecentWorkspacesRiderView(mainRiderViewModel);
    }
    
    protected override void InitializeAvaloniaMachinery(Lifetime processLifetime, WindowManagementModel windowMgmtModel) {
      // The base setup runs first; the null-conditional skips adding the ThemeLoader resource when
      // no Avalonia application exists.
      base.InitializeAvaloniaMachinery(processLifetime, windowMgmtModel);
      
      Avalonia.Application.Current?.Resources.Add("ThemeLoader", myThemeLoader);

      // Known theme ids map directly. Any other id falls back to the Old and Dark flags: for
      // example, an unknown id with Old false and Dark true selects ExperimentalDark, while Old
      // true and Dark false selects Light.
      windowMgmtModel.CurrentTheme.AdviseOnUiThread(processLifetime, newTheme => myThemeLoader.ThemeSelected.Value = newTheme.Id switch
        {
          "Islands Dark" => SupportedThemes.IslandsDark,
          "Islands Light" => SupportedThemes.IslandsLight,
          "JetBrainsLightTheme" => SupportedThemes.New_Light,
          "Darcula" => SupportedThemes.New_Dark,
          "ExperimentalLight" or "ExperimentalLightWithLightHeader" => SupportedThemes.ExperimentalLight,
          "ExperimentalDark" => SupportedThemes.ExperimentalDark,
          
          _ => newTheme.Old switch
          {
            true => newTheme.Dark ? SupportedThemes.Dark : SupportedThemes.Light,
            false => newTheme.Dark ? SupportedThemes.ExperimentalDark : SupportedThemes.ExperimentalLight
          }
        }
      );
      
      // Attached after the theme subscription, with the same loader that the subscription updates.
      new HandleThemeChangesBehavior(myThemeLoader).Attach(Avalonia.Application.Current);
    }
  }
}
