using System;
using System.Collections.Generic;
using System.IO;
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
      SpinWait.SpinUntil(() => (backendEditors = dumpCall.Sync(Unit.Instance)) != "", TimeSpan.FromSeconds(10));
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
      Assert.True(SpinWait.SpinUntil(() => pencils.IsInitialized.Value && pencils.Configuration.HasValue, TimeSpan.FromSeconds(10)));
      scheduler.Queue(() => ((ISignal<string>)pencils.UpdateSeverity).Fire("WARNING"));
      SpinWait.SpinUntil(() => pencils.Configuration.Value.SeverityValue.Value == "WARNING", TimeSpan.FromSeconds(10));
      return pencils.Configuration.Value.SeverityValue.Value;
    });
    Assert.Equal("WARNING", severity);
  }
}
