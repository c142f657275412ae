namespace LanraRio;

/// <summary>
/// Makes the provider of one UI framework; the agent asks it first whether the application can be
/// reloaded at all.
/// </summary>
public interface IHotReloadProviderFactory
{
  /// <summary>
  /// Why the provider cannot work in this application, or null when it can.
  /// </summary>
  string? CheckCompatibility();

  IHotReloadProvider CreateProvider();
}
