// Stand-in for the vendor platform's QuickDocConstructorPresenter: the quick documentation of a constructor of a type.
using JetBrains.Application.UI.Help;
using JetBrains.Metadata.Reader.API;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Providers
{
  public class QuickDocConstructorPresenter : QuickDocTypeMemberPresenter
  {
    public QuickDocConstructorPresenter(HelpSystem helpSystem, QuickDocTypeMemberProvider provider, ITypeMember typeMember, ITypeElement containingTypeElement,
      IModuleReferenceResolveContext resolveContext = null, ISubstitution substitution = null) : base(helpSystem, provider, typeMember, resolveContext, substitution)
    {
      ContainingTypeElement = containingTypeElement;
    }

    public ITypeElement ContainingTypeElement { get; }
  }
}
