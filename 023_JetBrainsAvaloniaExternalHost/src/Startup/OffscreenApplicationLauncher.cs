/*
 * Runs an offscreen Avalonia UI process that connects as a socket client to two Rd protocols, one
 * for the backend and one for Rider, binds a set of models to them and then announces that it is
 * ready to render. Launch creates a process lifetime that every binding, listener and subscription
 * hangs off; when that lifetime ends, the cleanup callback runs on the UI thread. The lifetime
 * ends either when the parent-process watchdog fires or when the backend raises TerminateLifetime.
 * Subclasses supply the two app models, configure all models and create the main views. The Ready
 * signal is fired last, after all binding and setup are done.
 */
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input.Platform;
using Avalonia.Threading;
using JetBrains.Annotations;
using JetBrains.AvaloniaExternal.Host.BaseControls;
using JetBrains.AvaloniaExternal.Host.Extensions;
using JetBrains.AvaloniaExternal.Host.Theming;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.BackgroundTask;
using JetBrains.Rider.Model.Dialog;
using JetBrains.Rider.Model.MessageBox;
using JetBrains.Rider.Model.Notifications;
using JetBrains.UI.Avalonia.Ide.Application.Rider;
using JetBrains.UI.Avalonia.Theming;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.AvaloniaExternal.Host.Startup;

public abstract class OffscreenApplicationLauncher<TBackendAppModel, TRiderAppModel>
  where TBackendAppModel : JetBrains.Rd.Base.RdExtBase
  where TRiderAppModel : JetBrains.Rd.Base.RdExtBase
{
  /// <summary>
  /// Name of the environment variable handed to the watchdog; the watchdog's action terminates the
  /// process lifetime.
  /// </summary>
  private const string ParentProcessPidEnvVar = "EXTERNAL_APP_PARENT_PID";
  private const int TargetFps = 30;

  
  /// <summary>
  /// Named after the concrete subclass type and assigned at the start of Launch, so it is null
  /// before Launch is called.
  /// </summary>
  protected ILogger Logger { get; private set; }

  private readonly IThemeLoader _themeLoader;
  /// <summary>
  /// Runs from ShutdownApplication when the process lifetime terminates; any exception it throws is
  /// logged rather than propagated.
  /// </summary>
  private readonly Action _terminationCleanup;

  protected abstract TBackendAppModel CreateBackendAppModel();


  protected abstract TRiderAppModel CreateRiderAppModel();


  /// <summary>
  /// Called after every protocol binding, log forwarding, termination handling and theme mapping
  /// are in place, and before CreateMainViews. The dialog, notification and message-box models are
  /// already constructed against the Rider protocol.
  /// </summary>
  protected abstract void ConfigureModels([NotNull] TBackendAppModel backendAppModel,
    [NotNull] TRiderAppModel riderAppModel, [NotNull] DialogModel dialogModel,
    [NotNull] NotificationsModel notificationsModel, [NotNull] MessageBoxModel messageBoxModel,
    [NotNull] BackgroundTasksModel backgroundTasksModel, Lifetime lifetime);


  /// <summary>
  /// The returned sequence is enumerated once, in AppIsReadyToRender, and each control's Id and
  /// InputProtocolLink go into the readiness message.
  /// </summary>
  protected abstract IEnumerable<MainToolWindowControl> CreateMainViews([NotNull] TBackendAppModel backendAppModel, [NotNull] TRiderAppModel riderAppModel,
    Lifetime lifetime);

  public OffscreenApplicationLauncher([NotNull] IThemeLoader themeLoader, [NotNull] Action terminationCleanup)
  {
    _themeLoader = themeLoader ?? throw new ArgumentNullException(nameof(themeLoader));
    _terminationCleanup = terminationCleanup ?? throw new ArgumentNullException(nameof(terminationCleanup));
  }

  /// <summary>
  /// The one scheduler returned here is shared by both protocols, the log listener and the window
  /// binder; override this to run them elsewhere.
  /// </summary>
  protected virtual IScheduler CreateScheduler(Lifetime lifetime)
  {
    return new AvaloniaScheduler(lifetime);
  }

  public void Launch(RiderProfilerProcessArguments processArgs)
  {
    var appName = GetType().Name;
    var processLifetimeDef = Lifetime.Define(Lifetime.Eternal);
    processLifetimeDef.EnsureEverTerminated_FreeThreaded($"{appName} app lifetime", false);
    Logger = JetBrains.Util.Logging.Logger.GetLogger(appName);
    try
    {
      // Any startup exception is logged and rethrown to the caller of Launch.
      LaunchInternal(processArgs, processLifetimeDef);
    }
    catch (Exception e)
    {
      Logger.Error(e);
      throw;
    }
  }

  /// <summary>
  /// Catching here keeps a failing cleanup callback from escaping the lifetime's termination
  /// handlers.
  /// </summary>
  private void ShutdownApplication()
  {
    Logger.Info("Lifetime termination. Process is going to be terminated.");
    try
    {
      _terminationCleanup();
    }
    catch (Exception ex)
    {
      Logger.Error(ex, "User termination cleanup callback invocation has been failed");
    }
  }

  private void LaunchInternal(RiderProfilerProcessArguments args, LifetimeDefinition processLifetimeDef)
  {
    Logger.Info("Starting application");
    var processLifetime = processLifetimeDef.Lifetime;
    // Defined under Eternal rather than nested under the process lifetime. This lets
    // TerminateLifetime stop the window binder at once, on the signalling thread, while the
    // process lifetime itself ends later on the UI thread.
    var windowToProtocolBinderLifetimeDef = Lifetime.Define(Lifetime.Eternal);

    // Registered first, so shutdown cleanup is attached before any model or protocol work begins.
    processLifetime.OnTermination(() => InvokeOnUiThread(ShutdownApplication));

    ProcessWatchdog.StartWatchdogForPidEnvironmentVariable(ParentProcessPidEnvVar, processLifetimeDef.Lifetime,
      waitingAfterExit: TimeSpan.FromMinutes(2), action: () =>
      {
        // The watchdog callback may come from a non-UI thread, so termination is routed to the UI
        // thread.
        InvokeOnUiThread(processLifetimeDef.Terminate);
      });
    Logger.Info("Process watchdog has started");

    Logger.Info("Avalonia has been initialized");
    var scheduler = CreateScheduler(processLifetime);
    var backendProtocol = CreateProtocol("Backend Protocol", args.BackendProtocolPort, scheduler, processLifetime);
    var riderProtocol = CreateProtocol("Rider Protocol", args.RiderProtocolPort, scheduler, processLifetime);

    var windowManagementModel = new WindowManagementModel();
    var externalProcessReadinessModel = new ExternalProcessReadinessModel();
    var backendAppModel = CreateBackendAppModel();
    var riderAppModel = CreateRiderAppModel();
    var riderActionsModel = new ExternalActionRiderModel();
    var backendActionsModel = new ExternalActionBackendModel();
    var dialogModel = new DialogModel(processLifetime, riderProtocol);
    var notificationsModel = new NotificationsModel(processLifetime, riderProtocol);
    var messageBoxModel = new MessageBoxModel(processLifetime, riderProtocol);
    var backgroundTasksModel = new BackgroundTasksModel();
    var externalAppLoggerModel = new ExternalAppLoggerModel();

    // Requires Avalonia.Application.Current to exist already; this installs the clipboard and
    // theme loader before any protocol model is bound.
    var app = InitializeAvaloniaMachinery(windowManagementModel);

    windowManagementModel.BindProtocolModel(riderProtocol, args.WindowManagementModelLink, processLifetime);
    externalProcessReadinessModel.BindProtocolModel(backendProtocol, args.ProcessReadinessModelLink, processLifetime);
    backendAppModel.BindProtocolModel(backendProtocol, args.BackendAppModelLink, processLifetime);
    riderAppModel.BindProtocolModel(riderProtocol, args.RiderAppModelLink, processLifetime);
    riderActionsModel.BindProtocolModel(riderProtocol, args.RiderActionModelLink, processLifetime);
    backendActionsModel.BindProtocolModel(backendProtocol, args.BackendActionModelLink, processLifetime);
    backgroundTasksModel.BindProtocolModel(riderProtocol, args.BackgroundTasksModelLink, processLifetime);
    // Unlike the other models, this one uses a fixed link name instead of one taken from the
    // arguments.
    externalAppLoggerModel.BindProtocolModel(backendProtocol, $"{nameof(ExternalAppLoggerModel)}", processLifetime);

    var logEventListener = new SendToFrontendLogEventListener(externalAppLoggerModel, scheduler);
    // INFO-level and higher log events are forwarded to the logger model through the shared
    // scheduler for as long as the process lives.
    LogManager.Instance.AddOmnipresentLogger(processLifetime, logEventListener, LoggingLevel.INFO);

    externalProcessReadinessModel.TerminateLifetime.Advise(processLifetime, () =>
    {
      windowToProtocolBinderLifetimeDef.Terminate();
      InvokeOnUiThread(() =>
      {
        // The watchdog may already have terminated the lifetime, so the liveness check avoids a
        // second Terminate.
        if (processLifetimeDef.Lifetime.IsAlive)
        {
          processLifetimeDef.Terminate();
        }
      });
    });

    RemoteAction.Initialize(riderActionsModel, backendActionsModel);
    WindowToProtocolBinder.Initialize(args.AppName, riderProtocol, windowManagementModel, scheduler, windowToProtocolBinderLifetimeDef.Lifetime);

    windowManagementModel.CurrentTheme.AdviseOnUiThread(processLifetime, newTheme =>
    {
      // Maps the protocol's theme enum onto the loader's themes; an unmapped value throws inside
      // this handler.
      _themeLoader.ThemeSelected.Value = newTheme switch
      {
        ExternalAppTheme.IntelliJDarkBlue => SupportedThemes.IntelliJDarkBlue,
        ExternalAppTheme.DarculaBlue => SupportedThemes.DarculaBlue,
        ExternalAppTheme.LightBlue => SupportedThemes.LightBlue,
        ExternalAppTheme.LightWhite => SupportedThemes.LightWhite,
        ExternalAppTheme.HighContrast => SupportedThemes.HighContrast,
        ExternalAppTheme.HighContrastBlue => SupportedThemes.HighContrastBlue,
        _ => throw new NotSupportedException($"Not supported theme: {newTheme}"),
      };
    });
    new HandleThemeChangesBehavior(_themeLoader).Attach(app);

    Logger.Info($@"Rider protocol has been bound with the given links:
        {args.WindowManagementModelLink} 
        {args.ProcessReadinessModelLink} 
        {args.BackendAppModelLink} 
        {args.RiderAppModelLink}
        {args.RiderActionModelLink}
        {args.BackendActionModelLink}
        {dialogModel.Location.LocalName}
        {notificationsModel.Location.LocalName}");

    ConfigureModels(backendAppModel, riderAppModel, dialogModel, notificationsModel, messageBoxModel, backgroundTasksModel, processLifetime);

    var mainViews = CreateMainViews(backendAppModel, riderAppModel, processLifetime);

    
    // Placed last so the peer sees Ready only after every model is bound and configured and every
    // view exists.
    AppIsReadyToRender(mainViews, externalProcessReadinessModel);
  }

  /// <summary>
  /// Runs inline when already on the UI thread, keeping call order; otherwise it is posted and runs
  /// asynchronously.
  /// </summary>
  private static void InvokeOnUiThread(Action act)
  {
    if (Dispatcher.UIThread.CheckAccess())
    {
      act();
    }
    else
    {
      Dispatcher.UIThread.Post(act);
    }
  }

  private void AppIsReadyToRender(IEnumerable<MainToolWindowControl> mainViews,
    ExternalProcessReadinessModel processReadinessModel)
  {
    Logger.Info("Process has been fully initialized");
    var backendStartupWindows = new List<BackendStartupWindow>();
    foreach (var windowControl in mainViews)
    {
      // Entries keep enumeration order; for example, two views yield a two-element array, first
      // view first.
      backendStartupWindows.Add(new BackendStartupWindow(windowControl.Id, windowControl.InputProtocolLink));
    }

    processReadinessModel.Ready.Fire(new ProcessIsReady(backendStartupWindows.ToArray()));
  }

  private Avalonia.Application InitializeAvaloniaMachinery(WindowManagementModel model)
  {
    AvaloniaLocator.CurrentMutable.Bind<IClipboard>().ToConstant(ClipboardFactory.Create(model));
    // Exposes the theme loader as an application resource under the key "ThemeLoader".
    Avalonia.Application.Current.Resources.Add("ThemeLoader", _themeLoader);
    return Avalonia.Application.Current;
  }


  private Protocol CreateProtocol(string name, int port, IScheduler scheduler, Lifetime lifetime)
  {
    // Connects as a client on the given port, with the wire named after the concrete launcher
    // type; the matching Identities use the client id kind.
    var wire = new Rd.Impl.SocketWire.Client(lifetime, scheduler, port, GetType().Name);
    return new Rd.Impl.Protocol(name, new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
  }
}
