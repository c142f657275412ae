// Stand-in for the vendor platform's DeclaredElementDescriptionPresenter: the descriptions of elements
// from their XML documentation (the stand-in's code model reads none), and whether the documentation
// links to external pages (it does, unless told not to).
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Descriptions
{
  [SolutionComponent]
  public class DeclaredElementDescriptionPresenter : IDeclaredElementDescriptionPresenter
  {
    public bool AvoidExternalDocLink { get; set; }

    public string GetDeclaredElementDescription(IDeclaredElement element) => null;

    public JetBrains.UI.RichText.RichTextBlock GetDeclaredElementDescription(IDeclaredElement element,
      DeclaredElementDescriptionStyle style, PsiLanguageType language, JetBrains.MelbeTra.Psi.Modules.IPsiModule module) =>
      GetDeclaredElementDescription(element) is { } text ? new JetBrains.UI.RichText.RichTextBlock(text) : null;
  }
}
