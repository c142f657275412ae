// Stand-in for the vendor platform's QuickDocTypeMemberPresenter: the quick documentation of a type or member.
using JetBrains.Application.UI.Help;
using JetBrains.Metadata.Reader.API;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Providers
{
  public class QuickDocTypeMemberPresenter : QuickDocElementPresenterBase
  {
    /// <summary>
    /// This stub ignores the help system, provider, resolve context and substitution, so its text
    /// is only the element's definition, whereas the platform's presenter also shows the element's
    /// documentation.
    /// </summary>
    public QuickDocTypeMemberPresenter(HelpSystem helpSystem, QuickDocTypeMemberProvider provider, ITypeMember typeMember,
      IModuleReferenceResolveContext resolveContext = null, ISubstitution substitution = null) : base(typeMember)
    {
    }

    protected virtual RichText GetQuickDocText(PsiLanguageType presentationLanguage) => GetDefinitionText();

    protected override RichText GetText(PsiLanguageType presentationLanguage) => GetQuickDocText(presentationLanguage);
  }
}
