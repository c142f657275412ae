// Stand-in for the vendor platform's RazorProjectScopeCategoryUIProvider: the category of scopes of the file templates of Razor projects
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.Feature.Services.Razor.LiveTemplates
{
  [ScopeCategoryUIProvider]
  public class RazorProjectScopeCategoryUIProvider : ScopeCategoryUIProvider
  {
    public RazorProjectScopeCategoryUIProvider() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "Razor";
  }
}
