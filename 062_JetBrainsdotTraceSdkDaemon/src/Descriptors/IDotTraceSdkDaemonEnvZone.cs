using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.dotTrace.SdkDaemon.Descriptors
{
  /// <summary>
  /// The environment zone of the SDK daemon: its host starts in it, and the daemon's zone
  /// activator brings the zones of the SDK and of the parts it needs from there.
  /// </summary>
  public interface IDotTraceSdkDaemonEnvZone : IZone
  {
  }
}
