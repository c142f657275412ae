// Stand-in for the vendor platform's DocumentManager: the backend document of each project file,
// created once from the file's text on disk.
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
    private readonly Dictionary<IProjectFile, IDocument> myDocuments = new Dictionary<IProjectFile, IDocument>();

    public DocumentManager(DocumentToProjectFileMappingStorage mapping) { myMapping = mapping; }

    public IProjectFile TryGetProjectFile(IDocument document) => myMapping.TryGetProjectFile(document);

    /// <summary>The documents created so far, with their files.</summary>
    public IReadOnlyList<(IProjectFile file, IDocument document)> GetDocuments()
    {
      lock (myDocuments) return myDocuments.Select(e => (e.Key, e.Value)).ToList();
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
        return document;
      }
    }

  }
}
