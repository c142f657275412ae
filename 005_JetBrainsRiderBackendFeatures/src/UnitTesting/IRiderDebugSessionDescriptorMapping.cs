/*
 * Typed form of the session descriptor mapping, bound to one runtime descriptor type.
 */
using System.Diagnostics;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.Annotations;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  /// <summary>
  /// The contravariant parameter lets a mapping for a base descriptor type serve derived types, and
  /// the marker interface gives every instantiation a common non-generic type.
  /// </summary>
  public interface
    IRiderDebugSessionDescriptorMapping<in T> : IRiderDebugSessionDescriptorMappingMarker
      where T : IRuntimeDescriptor
  {
    [NotNull]
    RdUnitTestDebuggerSessionBase GetSessionDescriptor(
      [NotNull] T runtimeDescriptor,
      [NotNull] ProcessStartInfo startInfo,
      [NotNull] IUnitTestRun run);
  }
}
