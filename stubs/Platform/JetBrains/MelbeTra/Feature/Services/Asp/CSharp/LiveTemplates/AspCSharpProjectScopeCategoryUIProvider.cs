// Stand-in for the vendor platform's AspCSharpProjectScopeCategoryUIProvider: the category of scopes of the file templates of ASP.NET projects in C#
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.Feature.Services.Asp.CSharp.LiveTemplates
{
  [ScopeCategoryUIProvider]
  public class AspCSharpProjectScopeCategoryUIProvider : ScopeCategoryUIProvider
  {
    public AspCSharpProjectScopeCategoryUIProvider() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "ASP.NET (C#)";
  }
}
