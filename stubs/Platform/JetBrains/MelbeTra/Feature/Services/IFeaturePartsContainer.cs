// Stand-in for the vendor platform's IFeaturePartsContainer: where the parts of a feature come from.

namespace JetBrains.MelbeTra.Feature.Services
{
  public interface IFeaturePartsContainer
  {
  }
}
