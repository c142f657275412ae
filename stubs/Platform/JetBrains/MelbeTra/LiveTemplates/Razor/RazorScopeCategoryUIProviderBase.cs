// Stand-in for the vendor platform's RazorScopeCategoryUIProviderBase: the category of scopes of the live templates of Razor pages
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.LiveTemplates.Razor
{
  [ScopeCategoryUIProvider]
  public class RazorScopeCategoryUIProviderBase : ScopeCategoryUIProvider
  {
    public RazorScopeCategoryUIProviderBase() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "Razor";
  }
}
