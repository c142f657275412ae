// Stand-in for the vendor platform's PencilsStorage: where the highlighting filters are kept.
namespace JetBrains.MelbeTra.Feature.Services.Pencils
{
  public enum PencilsStorage
  {
    Application,
    Solution
  }
}
