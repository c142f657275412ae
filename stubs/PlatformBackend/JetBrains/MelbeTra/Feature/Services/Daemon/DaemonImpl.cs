// Stand-in for the vendor platform's daemon: analysing a document runs each daemon stage for the
// file the document holds and keeps the highlightings they find, until the next analysis.
using System.Collections.Generic;
using System.Linq;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [SolutionComponent]
  public class DaemonImpl : IDaemon
  {
    private readonly IEnumerable<IDaemonStage> myStages;
    private readonly DocumentManager myDocumentManager;
    private readonly Dictionary<IDocument, IReadOnlyList<HighlightingInfo>> myHighlightings = new Dictionary<IDocument, IReadOnlyList<HighlightingInfo>>();

    public DaemonImpl(IEnumerable<IDaemonStage> stages, DocumentManager documentManager)
    {
      myStages = stages;
      myDocumentManager = documentManager;
    }

    public IReadOnlyList<HighlightingInfo> GetHighlightings(IDocument document)
    {
      lock (myHighlightings) return myHighlightings.TryGetValue(document, out var found) ? found : new List<HighlightingInfo>();
    }

    public void Invalidate(string reason, IDocument document)
    {
      var process = new Process(document, myDocumentManager.TryGetProjectFile(document));
      var found = new List<HighlightingInfo>();
      foreach (var stageProcess in myStages.SelectMany(stage => stage.CreateProcess(process, null, DaemonProcessKind.VISIBLE_DOCUMENT)))
        stageProcess.Execute(result => found.AddRange(result.Highlightings));
      lock (myHighlightings) myHighlightings[document] = found;
    }

    private sealed class Process : IDaemonProcess, IPsiSourceFile
    {
      private readonly IProjectFile myProjectFile;

      public Process(IDocument document, IProjectFile projectFile)
      {
        Document = document;
        myProjectFile = projectFile;
      }

      public IDocument Document { get; }
      public IPsiSourceFile SourceFile => this;
      public IProjectFile ToProjectFile() => myProjectFile;
    }
  }
}
