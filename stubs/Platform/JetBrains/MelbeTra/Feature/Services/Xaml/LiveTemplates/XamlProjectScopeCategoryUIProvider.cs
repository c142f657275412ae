// Stand-in for the vendor platform's XamlProjectScopeCategoryUIProvider: the category of scopes of the file templates of XAML projects
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.Feature.Services.Xaml.LiveTemplates
{
  [ScopeCategoryUIProvider]
  public class XamlProjectScopeCategoryUIProvider : ScopeCategoryUIProvider
  {
    public XamlProjectScopeCategoryUIProvider() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "XAML";
  }
}
