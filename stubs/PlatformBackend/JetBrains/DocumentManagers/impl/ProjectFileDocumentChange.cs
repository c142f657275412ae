// Stand-in for the vendor platform's ProjectFileDocumentChange: the change of the text of a project
// file's document, which the document manager tells the change manager of.
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;

namespace JetBrains.DocumentManagers.impl
{
  public sealed class ProjectFileDocumentChange
  {
    public ProjectFileDocumentChange(IProjectFile projectFile, IDocument document)
    {
      ProjectFile = projectFile;
      Document = document;
    }

    public IProjectFile ProjectFile { get; }
    public IDocument Document { get; }
  }
}
