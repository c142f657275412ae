using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.LiveTemplates.Resources;

namespace JetBrains.Rider.Backend.Features.Xamarin.FileTemplates
{
  /// <summary>
  /// The category of the file templates of the Apple platforms' .NET projects (iOS, macOS), whose
  /// options page is theirs: its main scope is any project.
  /// </summary>
  [ScopeCategoryUIProvider]
  public class XamarinAppleProjectScopeCategoryUIProvider : ScopeCategoryUIProvider
  {
    public XamarinAppleProjectScopeCategoryUIProvider() : base(LiveTemplatesCSharpThemedIcons.ScopeCS.Id)
    {
      MainPoint = new InAnyProject();
    }

    public override string CategoryCaption => "Xamarin Apple";
  }
}
