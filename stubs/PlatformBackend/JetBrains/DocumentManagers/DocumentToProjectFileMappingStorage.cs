// Stand-in for the vendor platform's DocumentToProjectFileMappingStorage: which document holds the
// text of which project file or path.
using System.Collections.Generic;
using System.Linq;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.DocumentManagers
{
  [SolutionComponent]
  public class DocumentToProjectFileMappingStorage
  {
    private readonly Dictionary<IDocument, (IProjectFile file, VirtualFileSystemPath path)> myMapping = new Dictionary<IDocument, (IProjectFile, VirtualFileSystemPath)>();

    public void Map(IDocument document, IProjectFile projectFile, VirtualFileSystemPath path)
    {
      lock (myMapping) myMapping[document] = (projectFile, path);
    }

    public IProjectFile TryGetProjectFile(IDocument document)
    {
      lock (myMapping) return myMapping.TryGetValue(document, out var entry) ? entry.file : null;
    }

    public VirtualFileSystemPath TryGetDocumentFilePath(IDocument document)
    {
      lock (myMapping) return myMapping.TryGetValue(document, out var entry) ? entry.path : null;
    }

    public IDocument TryGetDocument(IProjectFile projectFile)
    {
      lock (myMapping) return myMapping.FirstOrDefault(e => e.Value.file == projectFile).Key;
    }

    public IDocument TryGetDocumentByPath(VirtualFileSystemPath path)
    {
      lock (myMapping) return myMapping.FirstOrDefault(e => e.Value.path == path).Key;
    }

    public void CleanMapping(VirtualFileSystemPath path, IDocument document)
    {
      lock (myMapping)
        if (myMapping.TryGetValue(document, out var entry) && entry.path == path) myMapping.Remove(document);
    }
  }
}
