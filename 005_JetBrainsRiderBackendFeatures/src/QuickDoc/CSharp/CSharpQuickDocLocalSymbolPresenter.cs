/*
 * Supplies C#-specific quick documentation presenters for local symbols, type members and
 * constructors. Shell-component factories build these presenters. Each presenter takes the HTML
 * text produced by its base class and passes it to GenericConstraintHelpers. The helpers splice
 * the documented element's generic where-clauses into the definition block of that same RichText.
 * When the base produces no text, nothing is added and null is passed on, so the missing
 * documentation stays missing. The constructor presenter built by the type-member factory relies
 * on the helpers' constructor case, which takes the type parameters from the containing type.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Metadata.Reader.API;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Presenters;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Providers;
using JetBrains.MelbeTra.Psi;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.QuickDoc.CSharp
{
  public sealed class CSharpQuickDocLocalSymbolPresenter : QuickDocLocalSymbolPresenter
  {
    public CSharpQuickDocLocalSymbolPresenter(NavigationManager navigationManager, Application.UI.Components.Theming.ITheming theming, QuickDocTypeMemberProvider quickDocTypeMemberProvider, IClrDeclaredElement element)
      : base(navigationManager, theming, quickDocTypeMemberProvider, element)
    {
    }

    protected override RichText? GetQuickDocText(DeclaredElementInstance localSymbol, PsiLanguageType presentationLanguage)
    {
      // The base text must already contain the definition block, because the constraints are
      // inserted before that block's closing tag.
      var originalRichText = base.GetQuickDocText(localSymbol, presentationLanguage);
      if (originalRichText == null)
        return null;

      // The element may be null. A null element matches none of the helper's cases, so the text is
      // returned unchanged.
      var element = myEnvoy.GetValidDeclaredElement();
      // The bool result is ignored. The RichText is changed in place and returned either way, with
      // or without constraints.
      GenericConstraintHelpers.TryInsertConstraintsIntoDefinition(originalRichText, element, presentationLanguage);
      return originalRichText;
    }
  }
  
  /// <summary>
  /// The factory is created on demand and can be instantiated from any thread. The base presenter
  /// infrastructure asks it for presenters.
  /// </summary>
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public sealed class CSharpQuickDocLocalSymbolPresenterFactory : QuickDocLocalSymbolPresenterFactory
  {
    public override QuickDocLocalSymbolPresenter CreateQuickDocLocalSymbolPresenter(NavigationManager navigationManager, Application.UI.Components.Theming.ITheming theming, QuickDocTypeMemberProvider quickDocTypeMemberProvider, IClrDeclaredElement element)
    {
      return new CSharpQuickDocLocalSymbolPresenter(navigationManager, theming, quickDocTypeMemberProvider, element);
    }
  }
  
  public sealed class CSharpQuickDocTypeMemberPresenter : QuickDocTypeMemberPresenter
  {
    public CSharpQuickDocTypeMemberPresenter(Application.UI.Help.HelpSystem helpSystem, QuickDocTypeMemberProvider provider, ITypeMember typeMember, IModuleReferenceResolveContext? resolveContext = null, global::JetBrains.MelbeTra.Psi.Resolve.ISubstitution? substitution = null)
      : base(helpSystem, provider, typeMember, resolveContext, substitution)
    {
    }

    protected override RichText? GetQuickDocText(PsiLanguageType presentationLanguage)
    {
      var originalRichText = base.GetQuickDocText(presentationLanguage);
      if (originalRichText == null)
        return null;

      var element = myEnvoy.GetValidDeclaredElement();
      // The same splice as for local symbols. For a method or type, the element's own type
      // parameters supply the where-clauses.
      GenericConstraintHelpers.TryInsertConstraintsIntoDefinition(originalRichText, element, presentationLanguage);

      return originalRichText;
    }
  }
  
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public sealed class CSharpQuickDocTypeMemberPresenterFactory : QuickDocTypeMemberPresenterFactory
  {
    public override QuickDocTypeMemberPresenter CreateQuickDocTypeMemberPresenter(Application.UI.Help.HelpSystem helpSystem, QuickDocTypeMemberProvider provider, ITypeMember typeMember, IModuleReferenceResolveContext? resolveContext = null, global::JetBrains.MelbeTra.Psi.Resolve.ISubstitution? substitution = null)
    {
      return new CSharpQuickDocTypeMemberPresenter(helpSystem, provider, typeMember, resolveContext, substitution);
    }
    
    /// <summary>
    /// Constructors have no type parameters of their own. The helpers therefore fall back to the
    /// containing type's parameters for this presenter's text.
    /// </summary>
    public override QuickDocConstructorPresenter CreateQuickDocConstructorPresenter(Application.UI.Help.HelpSystem helpSystem, QuickDocTypeMemberProvider provider, ITypeMember typeMember, ITypeElement containingTypeElement, IModuleReferenceResolveContext? resolveContext = null, global::JetBrains.MelbeTra.Psi.Resolve.ISubstitution? substitution = null)
    {
      return new CSharpQuickDocConstructorPresenter(helpSystem, provider, typeMember, containingTypeElement, resolveContext, substitution);
    }
  }
}
