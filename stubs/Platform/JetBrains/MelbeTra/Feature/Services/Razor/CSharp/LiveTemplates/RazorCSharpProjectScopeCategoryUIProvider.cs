// Stand-in for the vendor platform's RazorCSharpProjectScopeCategoryUIProvider: the category of scopes of the file templates of Razor projects in C#
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.Feature.Services.Razor.CSharp.LiveTemplates
{
  [ScopeCategoryUIProvider]
  public class RazorCSharpProjectScopeCategoryUIProvider : ScopeCategoryUIProvider
  {
    public RazorCSharpProjectScopeCategoryUIProvider() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "Razor (C#)";
  }
}
