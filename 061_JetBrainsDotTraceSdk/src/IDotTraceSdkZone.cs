using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.DotTrace.Sdk
{
  /// <summary>
  /// The zone of the SDK: its shell components run where a program (the SDK daemon) activates it.
  /// </summary>
  public interface IDotTraceSdkZone : IZone
  {
  }

  /// <summary>
  /// The zone that the SDK adds to each snapshot container it builds, for the components that
  /// replace the viewer's own ones inside it.
  /// </summary>
  public interface IDotTraceSdkInternalZone : IZone
  {
  }
}
