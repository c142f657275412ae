/*
 * Distinguishes file set entries kept as project model elements from relative paths.
 */
namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SimpleOptions
{
  public enum FileSetStoreItemType
  {
    ProjectModelElement,
    RelativePath
  }
}
