/*
 * Checks structural navigation as the IDE sees it, against a backend opened in this process: the
 * Tab-selection flag on the solution model and the first-use panel in an editor. The second test
 * plays the IDE by hand: on the scheduler it adds a document, then a text control, to the IDE-side
 * solution model, and it waits for the backend to see each before it goes on. It then raises the
 * usage counter and clicks the panel's link. The settings it changes are application-wide, so they
 * are put back in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Application.ActivityTrackingNew;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Editor;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Xunit;

// Structural navigation in the IDE's editors.
public class StructuralNavigationTests
{
  // The backend tells the IDE of an open solution whether Tab selects the next code element, from
  // its structural navigation manager (on until the user turns it off).
  [Fact]
  public void TellsTheIdeThatTabSelectsTheNextCodeElement()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var selectedByTab = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var property = solution.GetRiderStructuralNavigationModel().IsSelectedByTabNavigation;
      // SpinUntil gives false if the flag is not true within 10 seconds, and the assertion then
      // fails.
      return SpinWait.SpinUntil(() => scheduler.OnIde(() => property.Value), TimeSpan.FromSeconds(10));
    });
    Assert.True(selectedByTab);
  }
  // The first use of structural navigation (its counter going from 0 to 1) shows a panel that
  // explains it in the IDE's editors of the languages it supports; "Never show again" turns the
  // navigation off in the settings and takes the panel away.
  [Fact]
  public void ExplainsTheFirstUseInAnEditorUntilTheUserTurnsItOff()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var file = Path.Combine(folder, "A.cs");
    File.WriteAllText(file, "class A { int B; }");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    Solution ideSolution = null;
    // Records the IDE-side solution model when the backend adds one; the fields are read only
    // through the scheduler.
    new SolutionModel(lifetime, protocol).Solutions.View(lifetime, (_, _, solution) => ideSolution = solution);
    var (_, shell, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    // Bound application-wide, so the change made by the link would outlast the test without the
    // reset in finally.
    var settings = shell.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    try
    {
      // ?. yields null until the solution model appears, and != true keeps waiting on both null
      // and false.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => scheduler.OnIde(() => ideSolution?.DocumentsOperationModel.IsReady.Value) != true, TimeSpan.FromSeconds(30));
      var documentId = new RdFileDocumentId(file);
      var editor = new TextControlModel();
      var panels = new List<NotificationPanelModel>();
      // CreationSide.Frontend marks the document as created by the IDE end.
      var document = new RdDocumentModel(CreationSide.Frontend, new List<DocumentExtension>(), false);
      scheduler.Queue(() =>
      {
        ideSolution.DocumentsOperationModel.Documents.Add(documentId, document);
        // The text is set in the same queued action that adds the document, right after it.
        document.Text.Reset(File.ReadAllText(file));
      });
      var documents = solution.GetComponent<JetBrains.DocumentManagers.DocumentManager>();
      // Waits until the backend's document manager holds a non-empty document for the file, before
      // any editor is opened on it.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !documents.GetDocuments(VirtualFileSystemPath.Parse(file, InteractionContext.Local)).Any(d => d.GetTextLength() > 0), TimeSpan.FromSeconds(30));
      scheduler.Queue(() =>
      {
        document.TextControls.Add(new TextControlId(documentId, TextControlLocation.Editor, 1), editor);
        // Panels are added when shown and removed when their lifetime ends; the lock is needed
        // because the test thread counts them.
        editor.GetNotificationsPanels().View(lifetime, (panelLifetime, _, panel) =>
        {
          lock (panels) panels.Add(panel);
          panelLifetime.OnTermination(() => { lock (panels) panels.Remove(panel); });
        });
      });

      // The IDE's editor is open; the platform's structural navigation counts its first use.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => solution.GetComponent<JetBrains.RdBackend.Common.Features.TextControls.ITextControlHost>().GetTextControls().Count == 0, TimeSpan.FromSeconds(30));
      // The counter is set directly instead of navigating in the editor.
      shell.GetComponent<IUsageStatisticsCounters>().GetCounter("TabNavigation").Value.Count.Value = 1;
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => { lock (panels) return panels.Count == 0; }, TimeSpan.FromSeconds(30));
      // Assert.Single requires exactly one panel to be shown.
      var shown = Assert.Single(scheduler.OnIde(() => panels.ToList()));
      Assert.Equal("StructuralNavigation", shown.PanelId);
      var neverAgain = shown.Hyperlinks.OfType<NotificationPanelCallbackHyperlinkModel>().Single(link => link.Text == "Never show again");
      scheduler.Queue(() => neverAgain.Clicked.Fire(JetBrains.Core.Unit.Instance));
      // Waits while any panel is still shown.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => { lock (panels) return panels.Count != 0; }, TimeSpan.FromSeconds(30));
      Assert.Empty(scheduler.OnIde(() => panels.ToList()));
      Assert.False(settings.GetValue((EditorSettings s) => s.StructuralNavigationIsEnabled));
    }
    finally
    {
      // Restores the enabled state, which the first test expects.
      settings.SetValue((EditorSettings s) => s.StructuralNavigationIsEnabled, true);
    }
  }
}
