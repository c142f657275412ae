/*
 * Carries what link fetching and navigation need after a quick-doc element resolves: the
 * presenter, the language, a fallback title and the optional source file. The source file
 * determines the document and the module resolve context.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.DocumentModel;

namespace JetBrains.Rider.Backend.Features.QuickDoc
{
  public class RiderQuickDocNavigationContext

  {
    [NotNull] public IQuickDocPresenter Presenter { get; }
    [NotNull] public string FallbackTitle { get; }
    [NotNull] public PsiLanguageType Language { get; }
    [CanBeNull] private readonly IPsiSourceFile mySourceFile;
    /// <summary>
    /// Null whenever no source file was supplied.
    /// </summary>
    [CanBeNull] public IDocument Document => mySourceFile?.Document;

    public RiderQuickDocNavigationContext([CanBeNull] IPsiSourceFile sourceFile,
      [NotNull] IQuickDocPresenter presenter, [NotNull] string fallbackTitle,
      [NotNull] PsiLanguageType language)
    {
      mySourceFile = sourceFile;
      Presenter = presenter;
      FallbackTitle = fallbackTitle;
      Language = language;
    }

    public IModuleReferenceResolveContext GetContext([NotNull] ISolution solution)
    {
      // Without a source file, links are resolved in the universal context; otherwise they use the
      // file's own context from the PSI services.
      return mySourceFile == null
        ? UniversalModuleReferenceContext.Instance
        : solution.GetPsiServices().Files.GetContext(mySourceFile);
    }
  }
}
