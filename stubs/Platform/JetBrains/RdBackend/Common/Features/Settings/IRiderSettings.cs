// Stand-in for the vendor platform's IRiderSettings: the backend's start settings.
namespace JetBrains.RdBackend.Common.Features.Settings
{
  public interface IRiderSettings
  {
    int? Port { get; }
  }
}
