namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  /// <summary>
  /// Marks the mappings from the runtime of a test process to the debugger session that the IDE
  /// starts for it, whatever the runtime they are for.
  /// </summary>
  public interface IRiderDebugSessionDescriptorMappingMarker
  {
  }
}
