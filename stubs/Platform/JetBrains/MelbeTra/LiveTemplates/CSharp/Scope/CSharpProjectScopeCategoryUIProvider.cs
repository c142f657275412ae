// Stand-in for the vendor platform's CSharpProjectScopeCategoryUIProvider: the category of scopes of the file templates of C# projects
// (its main scope: any project).
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace JetBrains.MelbeTra.LiveTemplates.CSharp.Scope
{
  [ScopeCategoryUIProvider]
  public class CSharpProjectScopeCategoryUIProvider : ScopeCategoryUIProvider
  {
    public CSharpProjectScopeCategoryUIProvider() : base(null)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "C#";
  }
}
