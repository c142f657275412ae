// Stand-in for the vendor platform's DocumentManager: the backend document of each project file,
// created once from the file's text on disk, and of files that are no project's. A project file's
// document tells the change manager of each change of its text.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;

namespace JetBrains.DocumentManagers
{
  [SolutionComponent]
  public class DocumentManager
  {
    private readonly DocumentToProjectFileMappingStorage myMapping;
    private readonly JetBrains.Application.changes.ChangeManager myChangeManager;
    private readonly Dictionary<IProjectFile, IDocument> myDocuments = new Dictionary<IProjectFile, IDocument>();

    public DocumentManager(DocumentToProjectFileMappingStorage mapping, JetBrains.Application.changes.ChangeManager changeManager)
    {
      myMapping = mapping;
      myChangeManager = changeManager;
    }

    public IProjectFile TryGetProjectFile(IDocument document) => myMapping.TryGetProjectFile(document);
    public IProjectFile GetProjectFile(IDocument document) => TryGetProjectFile(document);

    /// <summary>The documents created so far, with their files.</summary>
    public IReadOnlyList<(IProjectFile file, IDocument document)> GetDocuments()
    {
      lock (myDocuments) return myDocuments.Select(e => (e.Key, e.Value)).ToList();
    }

    private readonly Dictionary<JetBrains.Util.VirtualFileSystemPath, IDocument> myPathDocuments = new Dictionary<JetBrains.Util.VirtualFileSystemPath, IDocument>();

    /// <summary>The document of a file that is no project's (created once from its text on disk).</summary>
    public IDocument GetOrCreateDocument(JetBrains.Util.VirtualFileSystemPath path)
    {
      lock (myDocuments)
      {
        var projectDocument = myDocuments.FirstOrDefault(e => e.Key.Location == path).Value;
        if (projectDocument != null) return projectDocument;
        if (myPathDocuments.TryGetValue(path, out var document)) return document;
        return myPathDocuments[path] = new RiderDocument(path.FullPath, path.ExistsFile ? File.ReadAllText(path.FileAccessPath) : "");
      }
    }

    /// <summary>The documents of the path created so far.</summary>
    public IReadOnlyList<IDocument> GetDocuments(JetBrains.Util.VirtualFileSystemPath path)
    {
      lock (myDocuments)
        return myDocuments.Where(e => e.Key.Location == path).Select(e => e.Value)
          .Concat(myPathDocuments.TryGetValue(path, out var document) ? new[] { document } : new IDocument[0]).ToList();
    }

    public IDocument GetOrCreateDocument(IProjectFile projectFile)
    {
      lock (myDocuments)
      {
        if (myDocuments.TryGetValue(projectFile, out var document)) return document;
        var path = projectFile.Location;
        document = new RiderDocument(path.FullPath, path.ExistsFile ? File.ReadAllText(path.FileAccessPath) : "");
        myDocuments[projectFile] = document;
        myMapping.Map(document, projectFile, path);
        var changed = document;
        document.DocumentChanged += (_, _) => myChangeManager.OnProviderChanged(this, new JetBrains.DocumentManagers.impl.ProjectFileDocumentChange(projectFile, changed));
        return document;
      }
    }

  }
}
