// Stand-in for the vendor platform's ScopeFilter: which templates' scopes a category shows.
namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope
{
  public enum ScopeFilter
  {
    All,
    LanguageIndependent,
    LanguageSpecific
  }
}
