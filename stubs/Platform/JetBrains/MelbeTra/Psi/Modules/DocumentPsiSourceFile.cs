// Stand-in for the vendor platform's source file of a document: the document, its module and its language.
using System.IO;
using System.Linq;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.Modules
{
  public class DocumentPsiSourceFile : IPsiSourceFile, IPsiSourceFileProperties
  {
    public DocumentPsiSourceFile(IPsiModule module, IDocument document, PsiLanguageType language)
    {
      PsiModule = module;
      Document = document;
      PrimaryPsiLanguage = language;
    }

    public IDocument Document { get; }
    public IPsiModule PsiModule { get; }
    public PsiLanguageType PrimaryPsiLanguage { get; }
    public string Name => Path.GetFileName(Document.Moniker);
    public IPsiSourceFileProperties Properties => this;
    /// <summary>
    /// This stub always gives true, while the platform's source files can become invalid.
    /// </summary>
    public bool IsValid() => true;

    public IProjectFile ToProjectFile() =>
      Path.IsPathRooted(Document.Moniker ?? "")
        ? PsiModule.GetSolution().FindProjectItemsByLocation(VirtualFileSystemPath.Parse(Document.Moniker, InteractionContext.Local)).OfType<IProjectFile>().FirstOrDefault()
        : null;

    public bool IsNonUserFile => false;
    public bool ProvidesCodeModel => PrimaryPsiLanguage != null;
    public bool ShouldBuildPsi => PrimaryPsiLanguage != null;
  }
}
