// Stand-in for the vendor platform's AspVBProjectScopeCategoryUIProvider: the category of scopes of the file templates of ASP.NET projects in VB.NET
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.Feature.Services.Asp.VB.LiveTemplates
{
  [ScopeCategoryUIProvider]
  public class AspVBProjectScopeCategoryUIProvider : ScopeCategoryUIProvider
  {
    public AspVBProjectScopeCategoryUIProvider() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "ASP.NET (VB.NET)";
  }
}
