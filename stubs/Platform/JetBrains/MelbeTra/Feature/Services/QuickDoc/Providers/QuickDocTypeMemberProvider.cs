// Stand-in for the vendor platform's QuickDocTypeMemberProvider: the quick documentation of the element
// of the context (a constructor, another member or type, or a local symbol), presented by the
// presenters that the shell's factories make.
using System;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Help;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Providers
{
  [QuickDocProvider(0)]
  public class QuickDocTypeMemberProvider : IQuickDocProvider
  {
    private readonly ISolution mySolution;
    private readonly HelpSystem myHelpSystem;
    private readonly QuickDocTypeMemberPresenterFactory myMemberPresenterFactory;
    private readonly QuickDocLocalSymbolPresenterFactory myLocalSymbolPresenterFactory;

    public QuickDocTypeMemberProvider(ISolution solution, HelpSystem helpSystem, QuickDocTypeMemberPresenterFactory memberPresenterFactory,
      QuickDocLocalSymbolPresenterFactory localSymbolPresenterFactory)
    {
      mySolution = solution;
      myHelpSystem = helpSystem;
      myMemberPresenterFactory = memberPresenterFactory;
      myLocalSymbolPresenterFactory = localSymbolPresenterFactory;
    }

    private static IDeclaredElement GetElement(IDataContext context) =>
      context.GetData(PsiDataConstants.DECLARED_ELEMENTS)?.FirstOrDefault(element => element.IsValid());

    public bool CanNavigate(IDataContext context) => GetElement(context) is ITypeMember or IClrDeclaredElement;

    public void Resolve(IDataContext context, Action<IQuickDocPresenter, PsiLanguageType> resolved)
    {
      var element = GetElement(context);
      IQuickDocPresenter presenter = element switch
      {
        IConstructor constructor => myMemberPresenterFactory.CreateQuickDocConstructorPresenter(myHelpSystem, this, constructor, constructor.ContainingType),
        ITypeMember member => myMemberPresenterFactory.CreateQuickDocTypeMemberPresenter(myHelpSystem, this, member),
        IClrDeclaredElement local => myLocalSymbolPresenterFactory.CreateQuickDocLocalSymbolPresenter(NavigationManager.GetInstance(mySolution), null, this, local),
        _ => null
      };
      if (presenter != null) resolved(presenter, element.PresentationLanguage);
    }
  }
}
