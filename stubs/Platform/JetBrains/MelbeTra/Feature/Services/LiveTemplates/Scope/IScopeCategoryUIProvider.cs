// Stand-in for the vendor platform's IScopeCategoryUIProvider: a category of template scopes as the IDE shows it.

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope
{
  public interface IScopeCategoryUIProvider
  {
    string CategoryCaption { get; }
  }
}
