// Stand-in for the vendor platform's QuickDocTypeMemberPresenterFactory: makes the presenters of types,
// members and constructors; a language's factory that derives from it takes its place.
using JetBrains.Application;
using JetBrains.Application.UI.Help;
using JetBrains.Metadata.Reader.API;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Providers
{
  [ShellComponent]
  public class QuickDocTypeMemberPresenterFactory
  {
    public virtual QuickDocTypeMemberPresenter CreateQuickDocTypeMemberPresenter(HelpSystem helpSystem, QuickDocTypeMemberProvider provider, ITypeMember typeMember,
      IModuleReferenceResolveContext resolveContext = null, ISubstitution substitution = null) =>
      new QuickDocTypeMemberPresenter(helpSystem, provider, typeMember, resolveContext, substitution);

    public virtual QuickDocConstructorPresenter CreateQuickDocConstructorPresenter(HelpSystem helpSystem, QuickDocTypeMemberProvider provider, ITypeMember typeMember,
      ITypeElement containingTypeElement, IModuleReferenceResolveContext resolveContext = null, ISubstitution substitution = null) =>
      new QuickDocConstructorPresenter(helpSystem, provider, typeMember, containingTypeElement, resolveContext, substitution);
  }
}
