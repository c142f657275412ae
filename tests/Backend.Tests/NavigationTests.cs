using System;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Core;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

// Navigation between the IDE and the backend.
public class NavigationTests
{
  // The IDE asks the backend to navigate to a file: the backend's navigation manager opens it in an
  // editor, which the IDE gets as a document of the backend with an editor.
  [Fact]
  public void OpensTheFileThatTheIdeNavigatesTo()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var file = Path.Combine(folder, "Notes.txt");
    File.WriteAllText(file, "notes");
    var editors = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var call = (IRdCall<RdFileNavigationRequest, Unit>)solution.GetRiderNavigationModel().NavigateToFile;
      SpinWait.SpinUntil(() => { try { call.Sync(new RdFileNavigationRequest(file, null, null)); return true; } catch (Exception) { return false; } }, TimeSpan.FromSeconds(10));
      var documents = solution.DocumentsOperationModel.Documents;
      SpinWait.SpinUntil(() => scheduler.OnIde(() => documents.Any(d => d.Key is RdFileDocumentId id && id.FilePath == file && d.Value.TextControls.Count > 0)), TimeSpan.FromSeconds(10));
      return scheduler.OnIde(() => documents.Where(d => d.Key is RdFileDocumentId id && id.FilePath == file).Sum(d => d.Value.TextControls.Count));
    });
    Assert.Equal(1, editors);
  }
}
