// Stand-in for the vendor platform's XamlCSharpProjectScopeCategoryUIProvider: the category of scopes of the file templates of XAML projects in C#
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.Feature.Services.Xaml.CSharp.LiveTemplates
{
  [ScopeCategoryUIProvider]
  public class XamlCSharpProjectScopeCategoryUIProvider : ScopeCategoryUIProvider
  {
    public XamlCSharpProjectScopeCategoryUIProvider() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "XAML (C#)";
  }
}
