// Stand-in for the vendor platform's AspProjectScopeCategoryUIProvider: the category of scopes of the file templates of ASP.NET projects
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.Feature.Services.Asp.LiveTemplates.Scope
{
  [ScopeCategoryUIProvider]
  public class AspProjectScopeCategoryUIProvider : ScopeCategoryUIProvider
  {
    public AspProjectScopeCategoryUIProvider() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "ASP.NET";
  }
}
