// Stand-in for the vendor platform's ScopeCategoryManager: the categories of template scopes and the
// scope providers of the running product: the scopes a context is in, and the scope of a stored type.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Context;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope
{
  [ShellComponent]
  public class ScopeCategoryManager
  {
    private readonly IEnumerable<ScopeProvider> myProviders;

    public ScopeCategoryManager(IEnumerable<ScopeCategoryUIProvider> categories, IEnumerable<ScopeProvider> providers)
    {
      Categories = categories.ToList();
      myProviders = providers;
    }

    public IReadOnlyList<ScopeCategoryUIProvider> Categories { get; }

    public IEnumerable<ITemplateScopePoint> ScopePointsOf(TemplateAcceptanceContext context) =>
      myProviders.SelectMany(provider => provider.ProvideScopePoints(context));

    public ITemplateScopePoint CreateScope(string typeName) =>
      myProviders.Select(provider => provider.CreateScope(typeName)).FirstOrDefault(scope => scope != null);
  }
}
