// Stand-in for the vendor platform's XamlVBProjectScopeCategoryUIProvider: the category of scopes of the file templates of XAML projects in VB.NET
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.Feature.Services.Xaml.VB.LiveTemplates
{
  [ScopeCategoryUIProvider]
  public class XamlVBProjectScopeCategoryUIProvider : ScopeCategoryUIProvider
  {
    public XamlVBProjectScopeCategoryUIProvider() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "XAML (VB.NET)";
  }
}
