// Stand-in for the vendor platform's TemplateScopeManager: the scopes that a place of the code is in.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Context;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates;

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

    /// <summary>Whether one of the template's scopes holds one of the points: the point's type, or a type it derives from, is the scope's.</summary>
    public static bool TemplateIsAvailable(Template template, IEnumerable<ITemplateScopePoint> points) =>
      points.Any(point => template.ScopeTypes.Any(scope =>
      {
        for (var type = point.GetType(); type != null; type = type.BaseType)
          if (type.Name == scope) return true;
        return false;
      }));

    public IEnumerable<ITemplateScopePoint> EnumerateRealScopePoints(TemplateAcceptanceContext context) => myCategories.ScopePointsOf(context);
  }
}
