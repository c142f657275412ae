// Stand-in for the vendor platform's CSharpScopeCategoryUIProviderBase: the category of scopes of the C# language's live templates
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.LiveTemplates.CSharp.Scope
{
  [ScopeCategoryUIProvider]
  public class CSharpScopeCategoryUIProviderBase : ScopeCategoryUIProvider
  {
    public CSharpScopeCategoryUIProviderBase() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "C#";
  }
}
