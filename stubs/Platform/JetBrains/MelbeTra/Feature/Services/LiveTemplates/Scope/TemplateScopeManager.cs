// Stand-in for the vendor platform's TemplateScopeManager: the scopes that a place of the code is in.
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Context;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope
{
  [ShellComponent]
  public class TemplateScopeManager
  {
    private readonly ScopeCategoryManager myCategories;

    public TemplateScopeManager(ScopeCategoryManager categories)
    {
      myCategories = categories;
      Instance = this;
    }

    public static TemplateScopeManager Instance { get; private set; }

    public IEnumerable<ITemplateScopePoint> EnumerateRealScopePoints(TemplateAcceptanceContext context) => myCategories.ScopePointsOf(context);
  }
}
