using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using JetBrains.Rider.Model;
using Xunit;

// The file structure of the IDE's focused editor.
public class CodeStructureTests
{
  // While the IDE shows the file structure, the backend builds the structure of the focused editor's
  // file and sends it: its root item, under the file's document.
  [Fact]
  public void SendsTheStructureOfTheFocusedEditorsFile()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var file = Path.Combine(folder, "A.cs");
    File.WriteAllText(file, "class A {}");
    var tree = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var documentId = new RdFileDocumentId(file);
      var document = new RdDocumentModel(CreationSide.Frontend, new List<DocumentExtension>(), false);
      var editorId = new TextControlId(documentId, TextControlLocation.Editor, 1);
      var model = solution.GetCodeStructureModel();
      scheduler.Queue(() =>
      {
        solution.DocumentsOperationModel.Documents.Add(documentId, document);
        document.Text.Reset("class A {}");
        document.TextControls.Add(editorId, new TextControlModel());
        solution.DocumentsOperationModel.GetRiderFocusesModel().FocusedTextControlsPerClient["Host"] = editorId;
        model.IsToolWindowVisible.Value = true;
      });
      SpinWait.SpinUntil(() => scheduler.OnIde(() => model.Tree.HasValue && model.Tree.Value?.DocumentId != null), TimeSpan.FromSeconds(10));
      return scheduler.OnIde(() => model.Tree.HasValue ? model.Tree.Value : null);
    });
    Assert.Equal(new RdFileDocumentId(file), tree?.DocumentId);
    Assert.Equal("root", tree.Nodes[0].Text);
  }
}
