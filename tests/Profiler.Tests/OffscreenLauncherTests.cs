/*
 * Runs off-screen Avalonia applications inside the test process against fake IDE and backend
 * protocol servers, and also checks a command and the host scheduler on their own. Each UI test
 * body runs on the headless session's dispatcher thread through HeadlessAvalonia.Run, while the
 * fake side's protocol models live on a separate single-thread scheduler. Changes on the fake side
 * are queued to that scheduler, and the test waits for their effect with PumpUntil, which keeps
 * the dispatcher's queue moving in the meantime. A launcher finds the fake side by the socket
 * ports and link names it is given, so those names must match the names the models were bound
 * under.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Headless;
using Avalonia.Platform;
using Avalonia.Threading;
using JetBrains.Application.Threading;
using JetBrains.AvaloniaExternal.Core.Arguments;
using JetBrains.AvaloniaExternal.Host;
using JetBrains.AvaloniaExternal.Host.Actions.Commands;
using JetBrains.AvaloniaExternal.Host.BaseControls;
using JetBrains.AvaloniaExternal.Host.RemoteSurface;
using JetBrains.AvaloniaExternal.Host.Startup;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotMemory.Core;
using JetBrains.dotMemory.Presentation.Standalone.ProfilingSession.Workspace;
using JetBrains.dotMemory.StandaloneComponents.Assembler.Scoping;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Profilers;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.BackgroundTask;
using JetBrains.Rider.Model.Dialog;
using JetBrains.Rider.Model.MessageBox;
using JetBrains.Rider.Model.Notifications;
using JetBrains.UI.Avalonia.Ide.Application.Rider;
using JetBrains.UI.Avalonia.Theming;
using Xunit;

public class OffscreenLauncherTests
{
  // An off-screen application, started with the ports and links the IDE gives, connects to the
  // backend's and the IDE's protocols, tells the backend that it is ready with its main views'
  // windows, follows the IDE's theme and ends when the backend asks it to.
  [Fact]
  public void ConnectsReportsItsWindowsFollowsTheThemeAndEnds()
  {
    HeadlessAvalonia.Run(() =>
    {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    // Opens a server socket wire and reads back the port it bound, so the launcher can connect. It
    // then builds a server-side protocol on the scheduler; both the wire and the protocol end with
    // the test's lifetime.
    Protocol Server(string name, out int port)
    {
      var wire = new SocketWire.Server(lifetime, scheduler, null, name);
      port = wire.Port;
      return new Protocol(name, new Serializers(), new Identities(IdKind.Server), scheduler, wire, lifetime);
    }
    var backend = Server("Test backend", out var backendPort);
    var ide = Server("Test IDE", out var idePort);
    var readiness = new ExternalProcessReadinessModel();
    var windowManagement = new JetBrains.AvaloniaExternal.Host.WindowManagementModel();
    ProcessIsReady ready = null;
    // Binding and advising are done on the scheduler that the protocols use; the Ready callback
    // stores the message in ready, which the test thread polls.
    scheduler.InvokeOrQueue(() =>
    {
      readiness.BindProtocolModel(backend, "readiness", lifetime);
      windowManagement.BindProtocolModel(ide, "windows", lifetime);
      readiness.Ready.Advise(lifetime, value => ready = value);
    });

    var themes = new ThemeLoader();
    var ended = false;
    // The readiness and window links match the names bound above, and nothing is bound under the
    // other links in this test. The termination callback sets ended, which is how the test sees
    // the application end.
    new Launcher(themes, () => ended = true).Launch(new RiderProfilerProcessArguments
    {
      AppName = "Test app", BackendProtocolPort = backendPort, RiderProtocolPort = idePort,
      WindowManagementModelLink = "windows", ProcessReadinessModelLink = "readiness", BackendAppModelLink = "backendApp",
      RiderAppModelLink = "riderApp", RiderActionModelLink = "riderActions", BackendActionModelLink = "backendActions",
      BackgroundTasksModelLink = "backgroundTasks"
    });

    // The readiness message comes through the protocol, so the test pumps the dispatcher until it
    // is seen or 30 seconds pass.
    Assert.True(PumpUntil(() => ready != null), "the application did not tell it is ready");
    var window = Assert.Single(ready.Windows);
    // The single window comes from the launcher's one MainView, whose two ids are its constructor
    // arguments.
    Assert.Equal(new BackendStartupWindow("main", "mainInput"), window);

    // The IDE's theme is changed on the scheduler's thread; the launcher is expected to pass
    // ExternalAppTheme.DarculaBlue on to the stub loader as SupportedThemes.DarculaBlue.
    scheduler.Queue(() => windowManagement.CurrentTheme.Value = ExternalAppTheme.DarculaBlue);
    Assert.True(PumpUntil(() => themes.ThemeSelected.Value == SupportedThemes.DarculaBlue), "the theme was not followed");

    // Firing TerminateLifetime from the backend side must lead to the termination callback.
    scheduler.Queue(() => readiness.TerminateLifetime.Fire(Unit.Instance));
    Assert.True(PumpUntil(() => ended), "the application did not end");
    });
  }

  // The memory profiler's launcher, started the same way with the standalone application's scope,
  // opens a workspace for the configuration file that the backend asks it to profile, answers a
  // snapshot of a process that does not run at once, and follows the IDE's theme by its id, or by
  // its flags for an id it does not know.
  [Fact]
  public void MemoryProfilerLauncherOpensTheBackendsConfigurationAndFollowsTheTheme()
  {
    HeadlessAvalonia.Run(() =>
    {
      using var definition = Lifetime.Define();
      var lifetime = definition.Lifetime;
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
      Protocol Server(string name, out int port)
      {
        var wire = new SocketWire.Server(lifetime, scheduler, null, name);
        port = wire.Port;
        return new Protocol(name, new Serializers(), new Identities(IdKind.Server), scheduler, wire, lifetime);
      }
      var backend = Server("Test backend", out var backendPort);
      var ide = Server("Test IDE", out var idePort);
      var readiness = new ExternalProcessReadinessModel();
      // This test binds the Rider model's WindowManagementModel, whose theme value is an
      // ExternalAppThemeInfo rather than the enum used in the first test.
      var windowManagement = new JetBrains.Rider.Model.WindowManagementModel();
      var backendApp = new DotMemoryBackendModel();
      ProcessIsReady ready = null;
      scheduler.InvokeOrQueue(() =>
      {
        readiness.BindProtocolModel(backend, "readiness", lifetime);
        backendApp.BindProtocolModel(backend, "backendApp", lifetime);
        windowManagement.BindProtocolModel(ide, "windows", lifetime);
        readiness.Ready.Advise(lifetime, value => ready = value);
      });
      // The backend's Profile signal carries a file path, so the configuration is written to a
      // temporary file as XML; the finally block deletes it.
      var configurationFile = System.IO.Path.GetTempFileName();
      System.IO.File.WriteAllText(configurationFile, new ProfileConfiguration
      {
        Info = new MemoryInfo { CollectFinalizers = true }, Argument = new StandaloneArgument { FileName = "/opt/app/App" }
      }.ToXmlString());

      var scope = new StandaloneGlobalScope();
      var themes = scope.Create<JetBrains.UI.Avalonia.OldTheming.IThemeLoader>();
      // The Application is shared by all tests through the headless session, so the ThemeLoader
      // resource is removed before the launch and again in finally, and each test starts and ends
      // without it.
      Application.Current.Resources.Remove("ThemeLoader");
      try
      {
        new DotMemoryAppLauncher(lifetime, scope, themes, new ExternalProcessArguments
          {
            BackendProtocolPort = backendPort, RiderProtocolPort = idePort, WindowManagementModelLink = "windows",
            ProcessReadinessModelLink = "readiness", BackendAppModelLink = "backendApp", RiderAppModelLink = "riderApp",
            RiderActionModelLink = "riderActions", BackendActionModelLink = "backendActions", BackgroundTasksModelLink = "backgroundTasks"
          }, new ExternalProcessAvaloniaArguments(), new ShellLocks(), () => { }, new IconHost(), HostProcess.Rider, false).Launch();
        Assert.True(PumpUntil(() => ready != null), "the launcher did not tell it is ready");
        Assert.Equal(2, ready.Windows.Length);

        // Asked from the same scope the launcher was given; the test relies on it holding the
        // origin of the workspace the launcher opens, and HasValue turns true once a workspace is
        // open.
        var workspaces = scope.Create<IDataController<WithCatch<WorkspaceOrigin>>>();
        scheduler.Queue(() => backendApp.Profile.Fire(configurationFile));
        Assert.True(PumpUntil(() => workspaces.HasValue), "no workspace was opened");
        var configuration = workspaces.Value.Value.Configuration;
        Assert.Equal("/opt/app/App", Assert.IsType<StandaloneArgument>(configuration.Argument).FileName);
        Assert.True(Assert.IsType<MemoryInfo>(configuration.Info).CollectFinalizers);

        IRdTask<Unit> snapshot = null;
        // The cast exposes Start, which returns the task whose result is polled; -1 names no
        // running process, and the call must still end in Success.
        scheduler.Queue(() => snapshot = ((RdCall<int, Unit>)backendApp.GetSnapshot).Start(-1));
        Assert.True(PumpUntil(() => snapshot?.Result.Value?.Status == RdTaskStatus.Success), "a snapshot of no process was not answered");

        // A known theme id is mapped by its id, here Darcula to New_Dark; the unknown id Custom is
        // mapped by its flags instead, here to Dark.
        scheduler.Queue(() => windowManagement.CurrentTheme.Value = new ExternalAppThemeInfo("Darcula", false, true));
        Assert.True(PumpUntil(() => themes.ThemeSelected.Value == JetBrains.UI.Avalonia.OldTheming.SupportedThemes.New_Dark), "a known theme was not followed");
        scheduler.Queue(() => windowManagement.CurrentTheme.Value = new ExternalAppThemeInfo("Custom", true, true));
        Assert.True(PumpUntil(() => themes.ThemeSelected.Value == JetBrains.UI.Avalonia.OldTheming.SupportedThemes.Dark), "an unknown old dark theme was not followed");
      }
      finally
      {
        Application.Current.Resources.Remove("ThemeLoader");
        System.IO.File.Delete(configurationFile);
      }
    });
  }

  // A command that the application's markup makes for a control runs the IDE's action of its id
  // through the window root that the control is under; a control under no such root runs nothing.
  [Fact]
  public void RunsTheIdesActionThroughTheControlsWindowRoot()
  {
    HeadlessAvalonia.Run(() =>
    {
      var invoked = new List<string>();
      using var definition = Lifetime.Define();
      // Records the id of each IDE action that a command runs.
      RemoteAction.Invoked.Advise(definition.Lifetime, action => invoked.Add(action.ActionId));
      var button = new Button();
      // The button is not under any window root yet, so this call must run nothing.
      new ExecuteRiderActionCommand(button, "RunAction").Execute(null);
      Assert.Empty(invoked);

      // A root window from the headless windowing platform, templated with a content presenter
      // named PART_ContentPresenter whose content is bound to the root's Content, so the button
      // ends up inside the root.
      var root = new RiderControlRoot(AvaloniaLocator.Current.GetRequiredService<IWindowingPlatform>().CreateWindow())
      {
        Content = button,
        Template = new FuncControlTemplate<RiderControlRoot>((_, _) => new ContentPresenter
          { Name = "PART_ContentPresenter", [!ContentPresenter.ContentProperty] = new Binding("Content") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent) } })
      };
      // Measuring applies the template, which puts the button under the root; without it the
      // second call would find no root, just like the first.
      root.Measure(Size.Infinity);
      new ExecuteRiderActionCommand(button, "RunAction").Execute(null);
      Assert.Equal("RunAction", Assert.Single(invoked));
    });
  }

  // The host's scheduler goes on with the next action after one throws, and an action queued once
  // its lifetime has ended is dropped without an exception.
  [Fact]
  public void SchedulerGoesOnAfterAFailingActionAndDropsActionsAfterItsEnd()
  {
    // Defined without using so that the test can end the lifetime itself before the last Queue
    // call.
    var definition = Lifetime.Define();
    var scheduler = new AvaloniaScheduler(definition.Lifetime);
    var ran = new ManualResetEventSlim();
    // The exception from this action must not stop the queue: the next action still has to run
    // within 30 seconds.
    scheduler.Queue(() => throw new InvalidOperationException("the action failed"));
    scheduler.Queue(ran.Set);
    Assert.True(ran.Wait(TimeSpan.FromSeconds(30)), "the action after a failing one did not run");

    definition.Terminate();
    // Queued after the lifetime has ended; the test passes only if this call throws nothing.
    scheduler.Queue(() => { });
  }

  // Avalonia's headless platform, whose dispatcher runs on one thread of its own for all the tests.
  private static class HeadlessAvalonia
  {
    /// <summary>
    /// Started once and shared by all tests, with Application as its application type.
    /// </summary>
    private static readonly HeadlessUnitTestSession ourSession = HeadlessUnitTestSession.StartNew(typeof(Application));

    /// <summary>
    /// Dispatches the test to the session's thread and blocks until it ends; GetResult rethrows an
    /// exception from the test, so a failed assertion fails the test.
    /// </summary>
    public static void Run(Action test) => ourSession.Dispatch(test, CancellationToken.None).GetAwaiter().GetResult();
  }

  /// <summary>
  /// Polls the condition every 10 ms and runs the dispatcher's queued jobs between checks, so work
  /// posted to the UI thread keeps moving. It returns false once 30 seconds have passed without the
  /// condition holding. It is called from inside Run, on the dispatcher's thread.
  /// </summary>
  private static bool PumpUntil(Func<bool> condition)
  {
    var deadline = DateTime.UtcNow + TimeSpan.FromSeconds(30);
    while (!condition())
    {
      if (DateTime.UtcNow > deadline) return false;
      Dispatcher.UIThread.RunJobs();
      Thread.Sleep(10);
    }
    return true;
  }

  /// <summary>
  /// The smallest possible launcher: the logger model stands in for both app models, nothing is
  /// configured, and one MainView is its only main view.
  /// </summary>
  private class Launcher : OffscreenApplicationLauncher<ExternalAppLoggerModel, ExternalAppLoggerModel>
  {
    public Launcher(IThemeLoader themeLoader, Action terminationCleanup) : base(themeLoader, terminationCleanup) { }

    protected override ExternalAppLoggerModel CreateBackendAppModel() => new ExternalAppLoggerModel();

    protected override ExternalAppLoggerModel CreateRiderAppModel() => new ExternalAppLoggerModel();

    protected override void ConfigureModels(ExternalAppLoggerModel backendAppModel, ExternalAppLoggerModel riderAppModel,
      DialogModel dialogModel, NotificationsModel notificationsModel, MessageBoxModel messageBoxModel,
      BackgroundTasksModel backgroundTasksModel, Lifetime lifetime) { }

    protected override IEnumerable<MainToolWindowControl> CreateMainViews(ExternalAppLoggerModel backendAppModel,
      ExternalAppLoggerModel riderAppModel, Lifetime lifetime)
    {
      yield return new MainView();
    }
  }

  private class MainView : MainToolWindowControl
  {
    public MainView() : base("main", "mainInput") { }
  }

  private class IconHost : JetBrains.IDE.UI.IIconHost
  {
  }

  /// <summary>
  /// Starts at LightBlue and loads nothing, so the test sees only the theme that the launcher
  /// selects.
  /// </summary>
  private class ThemeLoader : IThemeLoader
  {
    public IViewableProperty<SupportedThemes> ThemeSelected { get; } = new ViewableProperty<SupportedThemes>(SupportedThemes.LightBlue);

    public void LoadTheme(Application application, SupportedThemes theme) { }
  }
}
