/*
 * Supplies the WPF provider, wiring in an incremental XAML reloader whose loggers are named debug
 * loggers.
 */
using LanraRio.Wpf.XamlReloader;

namespace LanraRio.Wpf;

internal class WpfProviderFactory : IHotReloadProviderFactory
{
  public string? CheckCompatibility() {
    return null;
  }

  public IHotReloadProvider CreateProvider(){
    return new WpfProvider(
      IncrementalXamlReloaderFactory.Create(name => new DebugLogger(name)));
  }
}
