// Stand-in for the vendor platform's VBScopeCategoryUIProviderBase: the category of scopes of the VB.NET language's live templates
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.LiveTemplates.VB.Scope
{
  [ScopeCategoryUIProvider]
  public class VBScopeCategoryUIProviderBase : ScopeCategoryUIProvider
  {
    public VBScopeCategoryUIProviderBase() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "VB.NET";
  }
}
