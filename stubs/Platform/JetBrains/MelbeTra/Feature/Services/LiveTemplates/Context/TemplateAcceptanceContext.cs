// Stand-in for the vendor platform's TemplateAcceptanceContext: where templates would be used (the
// solution, and the project, if any), which decides the scopes they are offered in.
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Context
{
  public class TemplateAcceptanceContext
  {
    private readonly IProject myProject;

    public TemplateAcceptanceContext(ISolution solution, IProject project = null)
    {
      Solution = solution;
      myProject = project;
    }

    /// <summary>Where templates would be used at an offset of a document (and the selection there).</summary>
    public TemplateAcceptanceContext(ISolution solution, JetBrains.DocumentModel.DocumentOffset caretOffset, JetBrains.DocumentModel.DocumentRange selectionRange)
      : this(solution, caretOffset.Document?.GetPsiSourceFile(solution)?.ToProjectFile()?.GetProject())
    {
      CaretOffset = caretOffset;
      SelectionRange = selectionRange;
      SourceFile = caretOffset.Document?.GetPsiSourceFile(solution);
    }

    /// <summary>Where a file made from a template would go: its folder's project, if any.</summary>
    public TemplateAcceptanceContext(FileTemplates.ProjectFolderWithLocation folder) : this(folder.Solution, folder.Folder?.GetProject())
    {
      ProjectFolder = folder.Folder;
    }

    public ISolution Solution { get; }
    /// <summary>The folder of a project a file would go into, null where there is none.</summary>
    public IProjectFolder ProjectFolder { get; }
    /// <summary>The file of a project that templates would be used in, null where there is none.</summary>
    public IProjectFile ProjectFile => SourceFile?.ToProjectFile();
    public JetBrains.DocumentModel.DocumentOffset CaretOffset { get; }
    public JetBrains.DocumentModel.DocumentRange SelectionRange { get; }
    /// <summary>The code model's file of the document, null where there is none.</summary>
    public JetBrains.MelbeTra.Psi.IPsiSourceFile SourceFile { get; }

    /// <summary>The project the templates would be used in, null where there is none.</summary>
    public IProject GetProject() => myProject;
  }
}
