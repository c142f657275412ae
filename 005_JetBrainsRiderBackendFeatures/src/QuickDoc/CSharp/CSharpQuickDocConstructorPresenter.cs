/*
 * Adds generic-constraint text to the C# quick documentation shown for a constructor. The base
 * presenter builds the rich text, and this override inserts the constraints into the definition
 * part before returning it.
 */
using JetBrains.Application.UI.Help;
using JetBrains.Metadata.Reader.API;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Presenters;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Providers;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Services;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.QuickDoc.CSharp
{
  public sealed class CSharpQuickDocConstructorPresenter : QuickDocConstructorPresenter
  {
    public CSharpQuickDocConstructorPresenter(HelpSystem helpSystem, QuickDocTypeMemberProvider provider,
      ITypeMember typeMember, ITypeElement containingTypeElement,
      IModuleReferenceResolveContext resolveContext = null, ISubstitution substitution = null)
      : base(helpSystem, provider, typeMember, containingTypeElement, resolveContext, substitution)
    {
    }

    protected override RichText GetQuickDocText(PsiLanguageType presentationLanguage)
    {
      var text = base.GetQuickDocText(presentationLanguage);
      // A null result from the base means there is no documentation for this member, so nothing is
      // decorated.
      if (text == null)
        return null;
      // Re-fetches the constructor from the envoy so the constraints come from the current,
      // still-valid declared element.
      var constructor = myEnvoy.GetValidDeclaredElement();
      // Mutates the rich text in place, so the same object is returned. As the method name says,
      // nothing is inserted when there are no constraints.
      GenericConstraintHelpers.TryInsertConstraintsIntoDefinition(text, constructor, presentationLanguage);
      return text;
    }
  }
}
