/*
 * Keeps the model's map of project files in step with the project and pushes live text edits to
 * it. AddFile keeps only existing, not yet stored files whose build action is Build, then builds
 * their description through SqlProjFileFactory and stores it. RemoveFile passes straight to
 * storage. ViewOpenedDocuments watches each open document whose file is stored and, on every
 * change, sets that file's Text to the document's full current text.
 */
using JetBrains.Annotations;
using JetBrains.Application.CommandProcessing;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Files
{
  internal class SqlProjectFiles
  {
    private readonly IDocumentHost myDocumentHost;
    [NotNull] private readonly DocumentManager myDocumentManager;
    private readonly SqlProjectFilesStorage myStorage;
    public SqlProjectFiles([NotNull] IDocumentHost documentHost,
      [NotNull] DocumentManager documentManager,
      [NotNull] IViewableMap<string, RdSqlProjectFile> rdSqlProjectFiles)
    {
      myDocumentHost = documentHost;
      myDocumentManager = documentManager;
      myStorage = new SqlProjectFilesStorage(rdSqlProjectFiles);
    }

    public void AddFile([NotNull] IProjectFile projectFile)
    {
      var project = projectFile.GetProject();
      if (project == null)
        return;
      // Duplicates and files missing on disk are skipped, so each path is added to storage at most
      // once.
      if (myStorage.ContainsFile(projectFile) || projectFile.IsMissing)
        return;
      // The build action is read for one target framework of the project; only files with the
      // Build action are tracked.
      var targetFramework = project.GetRandomTargetFrameworkId();
      if (projectFile.Properties.GetBuildAction(targetFramework) != BuildAction.BUILD)
        return;
      var rdFile = SqlProjFileFactory.CreateFile(projectFile);
      // Null comes from an .xsd file without a collection name; such files are not stored.
      if (rdFile == null)
        return;
      myStorage.AddFile(projectFile, rdFile);
    }

    public void RemoveFile([NotNull] IProjectFile projectFile, [NotNull] ProjectModelChange change)
    {
      myStorage.RemoveFile(projectFile, change);
    }

    public void ViewOpenedDocuments(Lifetime lifetime)
    {
      myDocumentHost.ViewDocuments(lifetime,
        (documentLifetime, _, document, _) =>
        {
          var projectFile = myDocumentManager.TryGetProjectFile(document);
          // Whether the file is stored is checked when the document is viewed; documents whose
          // files are not stored get no handler.
          if (projectFile == null || !myStorage.ContainsFile(projectFile))
            return;
          // Bracket subscribes now and unsubscribes when the document's lifetime ends, so handlers
          // do not outlive the document.
          documentLifetime.Bracket(() => document.DocumentChanged += Handler, () => document.DocumentChanged -= Handler);

          void Handler(object sender, EventArgs<DocumentChange> args)
          {
            // The model file is looked up again on each change, because it may have been removed
            // from storage since the subscription; in that case the change is ignored.
            var rdFile = myStorage.GetRdFile(projectFile);
            if (rdFile == null)
              return;
            // The whole document text is sent on every change, not just the edited range.
            var value = GetDocumentText(args.Value.Document);
            rdFile.Text.Set(value);
          }
        });
    }

    static string GetDocumentText(IDocument document)
    {
      // The read lock is held only while the text is read.
      using var _ = ReadLockCookie.Create();
      return document.GetText();
    }
  }
}
