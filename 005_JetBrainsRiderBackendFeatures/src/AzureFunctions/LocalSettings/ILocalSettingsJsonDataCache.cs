namespace JetBrains.Rider.Backend.Features.AzureFunctions.LocalSettings
{
  /// <summary>
  /// The cache of each project's parsed local settings JSON (its one implementer declares no member
  /// beyond the cache it derives from).
  /// </summary>
  public interface ILocalSettingsJsonDataCache
  {
  }
}
