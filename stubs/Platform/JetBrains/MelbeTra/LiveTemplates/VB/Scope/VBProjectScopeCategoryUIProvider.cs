// Stand-in for the vendor platform's VBProjectScopeCategoryUIProvider: the category of scopes of the file templates of VB.NET projects
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.LiveTemplates.VB.Scope
{
  [ScopeCategoryUIProvider]
  public class VBProjectScopeCategoryUIProvider : ScopeCategoryUIProvider
  {
    public VBProjectScopeCategoryUIProvider() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "VB.NET";
  }
}
