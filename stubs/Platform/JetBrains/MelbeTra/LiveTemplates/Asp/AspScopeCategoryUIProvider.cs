// Stand-in for the vendor platform's AspScopeCategoryUIProvider: the category of scopes of the live templates of ASP.NET pages
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.LiveTemplates.Asp
{
  [ScopeCategoryUIProvider]
  public class AspScopeCategoryUIProvider : ScopeCategoryUIProvider
  {
    public AspScopeCategoryUIProvider() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "ASP.NET";
  }
}
