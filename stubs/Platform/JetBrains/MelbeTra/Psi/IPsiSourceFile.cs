// Stand-in for the vendor platform's IPsiSourceFile: a file of the code model, with its document.
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi
{
  public interface IPsiSourceFile
  {
    IDocument Document { get; }

    /// <summary>Whether the file is gone from the solution (a source file of a document is not).</summary>
    bool IsMissing => false;
    string Name { get; }
    IPsiSourceFileProperties Properties { get; }
    bool IsValid();
    IProjectFile ToProjectFile();
    JetBrains.MelbeTra.Psi.Modules.IPsiModule PsiModule => null;
    PsiLanguageType PrimaryPsiLanguage => null;
    string DisplayName => Name;
    ProjectFileType LanguageType => ProjectFileType.ByFileName(Name);
    /// <summary>The path of the file's document, as its helper gives it (callers that import no helpers reach it here).</summary>
    JetBrains.Util.VirtualFileSystemPath GetLocation() => PsiSourceFileEx.GetLocation(this);
    /// <summary>The module context that the file's references resolve in (the stand-in resolves every module's references alike).</summary>
    JetBrains.Metadata.Reader.API.IModuleReferenceResolveContext ResolveContext => JetBrains.Metadata.Reader.API.UniversalModuleReferenceContext.Instance;
  }
}
