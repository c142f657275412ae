using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

// The editor features of the backend, driven by the IDE over the protocol.
public class EditorTests
{
  // An editor that the IDE shows for an open document gets a backend editor, which the backend
  // lists when the IDE asks for its editors.
  [Fact]
  public void CreatesABackendEditorForEachEditorOfTheIde()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A {}");
    var dump = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var documentId = new RdFileDocumentId(Path.Combine(folder, "A.cs"));
      var document = new RdDocumentModel(CreationSide.Frontend, new List<DocumentExtension>(), false);
      var editorId = new TextControlId(documentId, TextControlLocation.Editor, 1);
      scheduler.Queue(() =>
      {
        solution.DocumentsOperationModel.Documents.Add(documentId, document);
        document.Text.Reset("class A {}");
        document.TextControls.Add(editorId, new TextControlModel());
      });
      var dumpCall = (IRdCall<Unit, string>)solution.DocumentsOperationModel.DumpBackendTextControls;
      var backendEditors = "";
      SpinWait.SpinUntil(() => (backendEditors = dumpCall.Sync(Unit.Instance)) != "", TimeSpan.FromSeconds(30));
      return backendEditors;
    });
    Assert.Contains("Editor of", dump);
    Assert.Contains("A.cs", dump);
  }

  // The least severity of the highlightings to show, changed in the IDE, is set in the solution's
  // pencils store, whose configuration the IDE then sees.
  [Fact]
  public void SetsTheLeastSeverityThatTheIdeChooses()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var severity = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var pencils = solution.GetPencilsModel();
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => pencils.IsInitialized.Value && pencils.Configuration.HasValue), TimeSpan.FromSeconds(10)));
      scheduler.Queue(() => ((ISignal<string>)pencils.UpdateSeverity).Fire("WARNING"));
      SpinWait.SpinUntil(() => scheduler.OnIde(() => pencils.Configuration.Value.SeverityValue.Value) == "WARNING", TimeSpan.FromSeconds(10));
      return scheduler.OnIde(() => pencils.Configuration.Value.SeverityValue.Value);
    });
    Assert.Equal("WARNING", severity);
  }
}

// The highlighters that the backend registers reach the IDE's registry model when it asks: all of
// them when it holds no registry, and only those it does not know when it holds one.
public class HighlighterRegistryTests
{
  private static List<string> Registered(JetBrains.Rider.Model.HighlighterRegistration.HighlighterRegistryModel registry)
  {
    using var definition = JetBrains.Lifetimes.Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new JetBrains.Rd.Impl.SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new JetBrains.Rd.Impl.Protocol("Test IDE", new JetBrains.Rd.Impl.Serializers(), new JetBrains.Rd.Impl.Identities(JetBrains.Rd.IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    var registration = new JetBrains.Rider.Model.HighlighterRegistration.HighlighterRegistrationHostModel(lifetime, protocol);
    var ids = new List<string>();
    registration.Packs.Advise(lifetime, pack => { lock (ids) ids.AddRange(pack.Descriptions.ConvertAll(d => d.AttributeId)); });
    using var backend = System.Diagnostics.Process.Start("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "BackendHost.dll"), "/Port=" + wire.Port })!;
    try
    {
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => registration.BackendReady.Value), TimeSpan.FromSeconds(60)), "the backend's registry did not get ready");
      scheduler.Queue(() => registration.Registry.Value = registry);
      SpinWait.SpinUntil(() => { lock (ids) return ids.Count > 0; }, TimeSpan.FromSeconds(10));
      Thread.Sleep(500);
      lock (ids) return ids.ToList();
    }
    finally
    {
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      if (!backend.WaitForExit(60_000)) backend.Kill();
    }
  }

  [Fact]
  public void SendsTheWholeRegistryToAnIdeWithoutOne() =>
    Assert.Contains("MelbeTra Indent Guide", Registered(new JetBrains.Rider.Model.HighlighterRegistration.CachedRegistryModel()));

  [Fact]
  public void SendsOnlyTheHighlightersThatTheIdeDoesNotKnow() =>
    Assert.DoesNotContain("MelbeTra Indent Guide", Registered(new JetBrains.Rider.Model.HighlighterRegistration.DefaultRegistryModel(new List<string> { "MelbeTra Indent Guide" })));
}
