// Stand-in for the vendor platform's GeneratorGroupingBehavior: how a generate dialog groups its elements.
namespace JetBrains.MelbeTra.Feature.Services.Generate
{
  public enum GeneratorGroupingBehavior
  {
    Flat,
    ByCategory,
    ByTypeAndCategory,
    ByTypeAndCategoryAndMemberType
  }
}
