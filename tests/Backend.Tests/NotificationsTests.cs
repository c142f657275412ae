/*
 * Drives two paths from the backend to the IDE over a socket protocol whose IDE side each test
 * serves itself. A user exception reported through the backend's notifications component arrives
 * as an error popup. An editor of a C# file over the size threshold gets a notification panel, and
 * that panel's link resets the threshold. Each test binds its IDE models and handlers on a
 * single-thread scheduler before the backend opens in-process against the socket's port, then
 * polls for up to 30 seconds with RunOrSleep until the expected state has crossed the wire.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Application.Interaction;
using JetBrains.Application.Settings;
using JetBrains.Application.Notifications;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi.PerformanceThreshold.Settings;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Xunit;

public class NotificationsTests
{
  // An exception of the compiler platform's code in the backend reaches the user as the IDE's error
  // popup.
  [Fact]
  public void TheIdeShowsAnErrorPopupOfTheCompilerPlatformsException()
  {
    // Disposing the definition at the end of the method ends this lifetime, and with it the
    // scheduler, wire, protocol and in-process backend bound to it.
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    // The wire's port is handed to the backend when it opens, so the backend connects to this
    // server.
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    // Client ids on this side keep the IDE's entity ids apart from the backend's.
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    NotificationPopupModel shown = null;
    // The handler is queued on the scheduler's thread before the backend opens, so the popup call
    // has a handler when it comes; it records the popup and answers with an empty result.
    scheduler.Queue(() => ((RdCall<NotificationPopupModel, NotificationPopupResultModel>)new RdShellModel(lifetime, protocol).ShowNotificationPopup)
      .SetSync(popup => { shown = popup; return new NotificationPopupResultModel(); }));
    var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    container.GetComponent<RoslynUserNotifications>().NotifyOnUserException("An analyzer failed", "It threw");
    // shown is written on the scheduler's thread; if no popup comes within 30 seconds it stays
    // null and the next line throws.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => shown == null, TimeSpan.FromSeconds(30));
    Assert.Equal("An analyzer failed", shown.Title);
    Assert.Equal("It threw", shown.Body);
    Assert.Equal(RdNotificationSeverity.ERROR, shown.Severity);
  }

  // With a size past which C# files get no trees, the IDE's editor of a bigger C# file shows a panel
  // that tells so; its link resets the setting and takes the panel away.
  [Fact]
  public void AnEditorOfABigCSharpFileShowsThatTheSizeThresholdStopsItsAnalysis()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var file = Path.Combine(folder, "A.cs");
    // The text is 18 characters, over the threshold of 10 set below, so the file counts as too
    // big.
    File.WriteAllText(file, "class A { int B; }");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    Solution ideSolution = null;
    // Records the solution the backend adds to the IDE's solution model; the write happens on the
    // protocol's thread.
    new SolutionModel(lifetime, protocol).Solutions.View(lifetime, (_, _, solution) => ideSolution = solution);
    // The store is kept outside the callback so the finally block can remove the threshold even
    // when an assertion fails.
    IContextBoundSettingsStore settings = null;
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port, container =>
    {
      settings = container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
      // Sets the C# entry of the indexed threshold to 10 in the application-wide context.
      settings.SetIndexedValue(PerformanceThresholdSettingsAccessor.BuildPsiFileSizeThreshold, "CSHARP", 10);
    });
    try
    {
      // Until the solution arrives, ideSolution is null and the read gives null, so the loop
      // waits; it stops only when IsReady is true.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => scheduler.OnIde(() => ideSolution?.DocumentsOperationModel.IsReady.Value) != true, TimeSpan.FromSeconds(30));
      var documentId = new RdFileDocumentId(file);
      var editor = new TextControlModel();
      var panels = new List<NotificationPanelModel>();
      var document = new RdDocumentModel(CreationSide.Frontend, new List<DocumentExtension>(), false);
      scheduler.Queue(() =>
      {
        // Registration and text reset run in one queued action on the IDE thread, registration
        // first, so the text belongs to a known document.
        ideSolution.DocumentsOperationModel.Documents.Add(documentId, document);
        document.Text.Reset(File.ReadAllText(file));
      });
      // The IDE shows an editor of a document whose text the backend has.
      var documents = solution.GetComponent<JetBrains.DocumentManagers.DocumentManager>();
      // Waits until the backend's document for this path holds text, so the editor opened next is
      // over a non-empty document.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !documents.GetDocuments(VirtualFileSystemPath.Parse(file, InteractionContext.Local)).Any(d => d.GetTextLength() > 0), TimeSpan.FromSeconds(30));
      scheduler.Queue(() =>
      {
        document.TextControls.Add(new TextControlId(documentId, TextControlLocation.Editor, 1), editor);
        // Each panel's lifetime ends when the IDE takes it away, so panels lists exactly the
        // panels on show; the lock guards it against the test thread's reads.
        editor.GetNotificationsPanels().View(lifetime, (panelLifetime, _, panel) =>
        {
          lock (panels) panels.Add(panel);
          panelLifetime.OnTermination(() => { lock (panels) panels.Remove(panel); });
        });
      });
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => { lock (panels) return panels.Count == 0; }, TimeSpan.FromSeconds(30));
      // Single requires exactly one panel; the copy of the list is taken on the IDE thread.
      var shown = Assert.Single(scheduler.OnIde(() => panels.ToList()));
      Assert.Contains("BuildPsiFileSizeThreshold", shown.Message);
      // Fires the click of the panel's only hyperlink on the IDE thread.
      scheduler.Queue(() => ((NotificationPanelCallbackHyperlinkModel)shown.Hyperlinks.Single()).Clicked.Fire(JetBrains.Core.Unit.Instance));
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => { lock (panels) return panels.Count != 0; }, TimeSpan.FromSeconds(30));
      Assert.Empty(scheduler.OnIde(() => panels.ToList()));
      // After the click, the store holds 0 for the C# entry.
      Assert.Equal(0, settings.GetIndexedValue(PerformanceThresholdSettingsAccessor.BuildPsiFileSizeThreshold, "CSHARP"));
    }
    finally
    {
      // Removing the indexed value keeps the threshold of 10 out of the application-wide settings,
      // pass or fail; settings is null only if the callback never ran.
      settings?.RemoveIndexedValue(PerformanceThresholdSettingsAccessor.BuildPsiFileSizeThreshold, "CSHARP");
    }
  }
}
