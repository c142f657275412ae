// Stand-in for the vendor platform's QuickDocService: the first of the solution's documentation
// providers that can navigate in the (extended) data context resolves its element.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.DataRules;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc
{
  public class QuickDocService : IQuickDocService
  {
    private readonly Lifetime myLifetime;
    private readonly List<IQuickDocProvider> myProviders;
    private readonly List<IQuickDockAdditionalDataRulesProvider> myDataRulesProviders;

    public QuickDocService(Lifetime lifetime, ISolution solution, DataContexts dataContexts, IEnumerable<IQuickDocProvider> providers,
      IEnumerable<IQuickDockAdditionalDataRulesProvider> dataRulesProviders)
    {
      myLifetime = lifetime;
      DataContexts = dataContexts;
      myProviders = providers.ToList();
      myDataRulesProviders = dataRulesProviders.ToList();
    }

    protected DataContexts DataContexts { get; }

    /// <summary>The context with the data rules of the additional providers.</summary>
    protected virtual IDataContext ExtendDataContext(Lifetime lifetime, IDataContext context) =>
      DataContexts.CloneWithAdditionalDataRules(lifetime, context, myDataRulesProviders.SelectMany(provider => provider.GetDataRules()));

    /// <summary>The extended context, for the service's helpers outside its class.</summary>
    internal IDataContext ExtendedDataContext(Lifetime lifetime, IDataContext context) => ExtendDataContext(lifetime, context);

    public bool CanShowQuickDoc(IDataContext context)
    {
      var extended = ExtendDataContext(myLifetime, context);
      return myProviders.Any(provider => provider.CanNavigate(extended));
    }

    public void ResolveGoto(IDataContext context, Action<IQuickDocPresenter, PsiLanguageType> resolved)
    {
      var extended = ExtendDataContext(myLifetime, context);
      myProviders.FirstOrDefault(provider => provider.CanNavigate(extended))?.Resolve(extended, resolved);
    }
  }
}
