// Stand-in for the vendor platform's IHighlightingWithFeatureStatisticsKey: a highlighting that names
// the key under which the use of its feature is counted (null: not counted).
namespace JetBrains.MelbeTra.Feature.Services.CodeInsights.Providers
{
  public interface IHighlightingWithFeatureStatisticsKey
  {
    int? GetStatisticsKey();
  }
}
