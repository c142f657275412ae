using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.Resources;

namespace JetBrains.Rider.Backend.Features.LiveTemplates.Scope
{
  /// <summary>
  /// The category of the file templates of .NET projects of any language, whose options page is
  /// ".NET": its main scope is any project.
  /// </summary>
  [ScopeCategoryUIProvider]
  public class NetProjectScopeCategoryUIProvider : ScopeCategoryUIProvider
  {
    public NetProjectScopeCategoryUIProvider() : base(ServicesThemedIcons.ScopeGlobal.Id)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => ".NET";
  }
}
