// Stand-in for the vendor platform's RiderDocumentOperationsImplCore: saving and reloading the
// solution's documents. Saving a document writes its text to its file; reloading reads the file
// into the document, unless the IDE has the file open in an editor and handles it there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Application.changes;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public class RiderDocumentOperationsImplCore
  {
    protected readonly ILogger myLogger;
    protected readonly Stack<VirtualFileSystemPath> mySavingDocuments = new Stack<VirtualFileSystemPath>();
    protected readonly object myToken = new object();

    public RiderDocumentOperationsImplCore(Lifetime lifetime, SettingsModel settingsModel, ISolution solution, IShellLocks locks, ChangeManager changeManager,
      DocumentToProjectFileMappingStorage documentToProjectFileMappingStorage, IFileSystemTracker fileSystemTracker,
      IEnumerable<IRiderDocumentSavingSuppressor> savingSuppressors, ILogger logger, RunningDocuments runningDocuments)
    {
      Solution = solution;
      Locks = locks;
      DocumentToProjectFileMappingStorage = documentToProjectFileMappingStorage;
      myLogger = logger;
    }

    protected ISolution Solution { get; }
    protected IShellLocks Locks { get; }
    protected DocumentToProjectFileMappingStorage DocumentToProjectFileMappingStorage { get; }

    /// <summary>Whether documents are being saved.</summary>
    public Property<bool> IsSavingDocuments { get; } = new Property<bool>("IsSavingDocuments");

    private readonly System.Collections.Generic.Dictionary<VirtualFileSystemPath, JetBrains.Util.Text.LineEnding> myLineEndings =
      new System.Collections.Generic.Dictionary<VirtualFileSystemPath, JetBrains.Util.Text.LineEnding>();

    /// <summary>The line ending that the file of the path is saved with (its document holds "\n" breaks).</summary>
    public void SetDetectedLineEndings(VirtualFileSystemPath path, JetBrains.Util.Text.LineEnding lineEnding)
    {
      lock (myLineEndings) myLineEndings[path] = lineEnding;
    }
    /// <summary>The line breaks that the document's text had when it was read.</summary>
    public JetBrains.Util.Text.LineEnding GetOriginalLineEndings(IDocument document) => JetBrains.Util.Text.LineEndings.Detect(document.GetText());

    public virtual void SaveDocument(IDocument document)
    {
      var path = DocumentToProjectFileMappingStorage.TryGetProjectFile(document)?.Location ?? DocumentToProjectFileMappingStorage.TryGetDocumentFilePath(document);
      if (path == null) return;
      JetBrains.Util.Text.LineEnding lineEnding;
      lock (myLineEndings) myLineEndings.TryGetValue(path, out lineEnding);
      var text = document.GetText();
      if (lineEnding == JetBrains.Util.Text.LineEnding.CRLF) text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
      else if (lineEnding == JetBrains.Util.Text.LineEnding.CR) text = text.Replace("\r\n", "\n").Replace("\n", "\r");
      File.WriteAllText(path.FileAccessPath, text);
    }

    public virtual void SynchronizeDocumentContentsWithStorage(IDocument document, VirtualFileSystemPath documentPath)
    {
      if (IsDocumentWithCorrespondingPathOpenInTheEditorAndWillBeHandledByTheEditor(documentPath)) return;
      if (document is RiderDocument riderDocument && documentPath.ExistsFile) riderDocument.SetText(File.ReadAllText(documentPath.FileAccessPath));
    }

    protected internal virtual void WaitForReleasingFrontendDocumentSaveAndExecute(Lifetime lifetime, RdDocumentId documentId, Action action) => action();

    protected virtual bool IsDocumentWithCorrespondingPathOpenInTheEditorAndWillBeHandledByTheEditor(VirtualFileSystemPath documentPath) => false;

    /// <summary>Whether the IDE has the document of the file open.</summary>
    protected bool IsDocumentWithCorrespondingPathOpenInTheEditor(VirtualFileSystemPath documentPath) =>
      Solution.GetProtocolSolution().DocumentsOperationModel.Documents.Keys.OfType<RdFileDocumentId>()
        .Any(id => VirtualFileSystemPath.TryParse(id.FilePath, InteractionContext.Local) == documentPath);

    /// <summary>Saving a document must not start while one of the document's transactions is open.</summary>
    protected void AssertNoDocumentTransaction(IDocument document)
    {
      var transaction = Solution.GetComponent<RiderSolutionDocumentTransactionManager>().CurrentTransaction;
      if (transaction != null) throw new InvalidOperationException($"Saving {document.Moniker} during the transaction '{transaction.CommandName}'");
    }
  }
}
