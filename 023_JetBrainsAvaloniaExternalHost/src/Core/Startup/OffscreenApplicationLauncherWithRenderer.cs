using System;
using System.Collections.Generic;
using Avalonia.Styling;
using Avalonia.Threading;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.AvaloniaExternal.Core.Arguments;
using JetBrains.AvaloniaExternal.Host.BaseControls;
using JetBrains.AvaloniaExternal.Host.Extensions;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.BackgroundTask;
using JetBrains.Rider.Model.Dialog;
using JetBrains.Rider.Model.MessageBox;
using JetBrains.Rider.Model.Notifications;
using JetBrains.UI.Avalonia.Ide.Application.Rider;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.AvaloniaExternal.Core.Startup;

/// <summary>
/// The launcher of an off-screen application of the renderer's generation: it connects to the
/// backend's and the IDE's protocols, binds its models under the links it was started with,
/// follows the IDE's theme, lets the derived launcher configure its models and create its main
/// views, and tells the backend that it is ready with those views. Unlike part 023's launcher, it
/// creates the application's own models itself and lives inside the lifetime it is given.
/// </summary>
public abstract class OffscreenApplicationLauncherWithRenderer<TBackendAppModel, TRiderAppModel>
  where TBackendAppModel : RdExtBase, new()
  where TRiderAppModel : RdExtBase, new()
{
  private const string ParentProcessPidEnvVar = "EXTERNAL_APP_PARENT_PID";

  private readonly Lifetime myLifetime;
  private readonly Action myTerminationCleanup;
  private readonly ExternalProcessArguments myProcessArguments;

  protected ILogger Logger { get; private set; }

  /// <summary>
  /// Without a theme loader of its own, the launcher follows whether the IDE's theme is dark; a
  /// launcher that follows the theme itself suppresses that.
  /// </summary>
  protected virtual bool SuppressThemeSubscription => false;

  /// <summary>
  /// The threading and the internal mode are the derived launchers' to use; the Avalonia arguments
  /// are the renderer's (see <see cref="ExternalProcessAvaloniaArguments"/>).
  /// </summary>
  protected OffscreenApplicationLauncherWithRenderer(Lifetime lifetime, [NotNull] IThreading threading,
    [NotNull] Action terminationCleanup, ExternalProcessArguments processArguments,
    ExternalProcessAvaloniaArguments processAvaloniaArguments, bool isInternal)
  {
    myLifetime = lifetime;
    myTerminationCleanup = terminationCleanup ?? throw new ArgumentNullException(nameof(terminationCleanup));
    myProcessArguments = processArguments ?? throw new ArgumentNullException(nameof(processArguments));
  }

  /// <summary>Called once the backend's models are bound, before the IDE's models are configured.</summary>
  protected abstract void ConfigureBackendModel([NotNull] TBackendAppModel backendAppModel, Lifetime lifetime);

  /// <summary>Called once the IDE's models are bound, before the main views are created.</summary>
  protected abstract void ConfigureRiderModels([NotNull] TRiderAppModel riderAppModel, [NotNull] DialogModel dialogModel,
    [NotNull] NotificationsModel notificationsModel, [NotNull] MessageBoxModel messageBoxModel,
    [NotNull] BackgroundTasksModel backgroundTasksModel, Lifetime lifetime);

  protected abstract IEnumerable<MainToolWindowControl> CreateMainViews(Lifetime lifetime);

  /// <summary>Called before any model is bound, so what it sets up is there when bound models first use it.</summary>
  protected virtual void InitializeAvaloniaMachinery(Lifetime processLifetime, WindowManagementModel windowMgmtModel)
  {
    if (SuppressThemeSubscription) return;
    windowMgmtModel.CurrentTheme.AdviseOnUiThread(processLifetime, newTheme =>
    {
      if (Avalonia.Application.Current != null)
        Avalonia.Application.Current.RequestedThemeVariant = newTheme.Dark ? ThemeVariant.Dark : ThemeVariant.Light;
    });
  }

  public void Launch()
  {
    var appName = GetType().Name;
    // The application lives inside the lifetime it was given, and ends earlier when the backend
    // asks or the parent process exits.
    var processLifetimeDef = myLifetime.CreateNested();
    Logger = JetBrains.Util.Logging.Logger.GetLogger(appName);
    try
    {
      LaunchInternal(appName, processLifetimeDef);
    }
    catch (Exception e)
    {
      Logger.Error(e);
      throw;
    }
  }

  private void LaunchInternal(string appName, LifetimeDefinition processLifetimeDef)
  {
    Logger.Info("Starting application");
    var args = myProcessArguments;
    var processLifetime = processLifetimeDef.Lifetime;

    processLifetime.OnTermination(() => InvokeOnUiThread(ShutdownApplication));
    ProcessWatchdog.StartWatchdogForPidEnvironmentVariable(ParentProcessPidEnvVar, processLifetime,
      waitingAfterExit: TimeSpan.FromMinutes(2), action: () => InvokeOnUiThread(processLifetimeDef.Terminate));

    var scheduler = new JetBrains.AvaloniaExternal.Host.AvaloniaScheduler(processLifetime);
    var backendProtocol = CreateProtocol(appName, "Backend Protocol", args.BackendProtocolPort, scheduler, processLifetime);
    var riderProtocol = CreateProtocol(appName, "Rider Protocol", args.RiderProtocolPort, scheduler, processLifetime);

    var windowManagementModel = new WindowManagementModel();
    var externalProcessReadinessModel = new ExternalProcessReadinessModel();
    var backendAppModel = new TBackendAppModel();
    var riderAppModel = new TRiderAppModel();
    var riderActionsModel = new ExternalActionRiderModel();
    var backendActionsModel = new ExternalActionBackendModel();
    var dialogModel = new DialogModel(processLifetime, riderProtocol);
    var notificationsModel = new NotificationsModel(processLifetime, riderProtocol);
    var messageBoxModel = new MessageBoxModel(processLifetime, riderProtocol);
    var backgroundTasksModel = new BackgroundTasksModel();
    var externalAppLoggerModel = new ExternalAppLoggerModel();

    InitializeAvaloniaMachinery(processLifetime, windowManagementModel);

    windowManagementModel.BindProtocolModel(riderProtocol, args.WindowManagementModelLink, processLifetime);
    externalProcessReadinessModel.BindProtocolModel(backendProtocol, args.ProcessReadinessModelLink, processLifetime);
    backendAppModel.BindProtocolModel(backendProtocol, args.BackendAppModelLink, processLifetime);
    riderAppModel.BindProtocolModel(riderProtocol, args.RiderAppModelLink, processLifetime);
    riderActionsModel.BindProtocolModel(riderProtocol, args.RiderActionModelLink, processLifetime);
    backendActionsModel.BindProtocolModel(backendProtocol, args.BackendActionModelLink, processLifetime);
    backgroundTasksModel.BindProtocolModel(riderProtocol, args.BackgroundTasksModelLink, processLifetime);
    externalAppLoggerModel.BindProtocolModel(backendProtocol, nameof(ExternalAppLoggerModel), processLifetime);

    LogManager.Instance.AddOmnipresentLogger(processLifetime,
      new JetBrains.AvaloniaExternal.Host.SendToFrontendLogEventListener(externalAppLoggerModel, scheduler), LoggingLevel.INFO);

    externalProcessReadinessModel.TerminateLifetime.Advise(processLifetime, () => InvokeOnUiThread(() =>
    {
      if (processLifetimeDef.Lifetime.IsAlive) processLifetimeDef.Terminate();
    }));

    RemoteAction.Initialize(riderActionsModel, backendActionsModel);

    ConfigureBackendModel(backendAppModel, processLifetime);
    ConfigureRiderModels(riderAppModel, dialogModel, notificationsModel, messageBoxModel, backgroundTasksModel, processLifetime);

    // Readiness is told only once the models are configured and the views created, so the backend
    // gets the whole list of windows.
    var backendStartupWindows = new List<BackendStartupWindow>();
    foreach (var windowControl in CreateMainViews(processLifetime))
      backendStartupWindows.Add(new BackendStartupWindow(windowControl.Id, windowControl.InputProtocolLink));
    Logger.Info("Process has been fully initialized");
    externalProcessReadinessModel.Ready.Fire(new ProcessIsReady(backendStartupWindows.ToArray()));
  }

  private void ShutdownApplication()
  {
    Logger.Info("Lifetime termination. Process is going to be terminated.");
    try
    {
      myTerminationCleanup();
    }
    catch (Exception ex)
    {
      Logger.Error(ex, "User termination cleanup callback invocation has been failed");
    }
  }

  private static void InvokeOnUiThread(Action act)
  {
    if (Dispatcher.UIThread.CheckAccess()) act();
    else Dispatcher.UIThread.Post(act);
  }

  private static Protocol CreateProtocol(string appName, string name, int port, IScheduler scheduler, Lifetime lifetime)
  {
    var wire = new SocketWire.Client(lifetime, scheduler, port, appName);
    return new Protocol(name, new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
  }
}
