/*
 * Builds a debugger session descriptor for a unit test run from a runtime descriptor and process
 * start info, with all arguments and the result annotated not-null.
 */
using System.Diagnostics;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  public interface IRiderDebugSessionDescriptorMapper
  {
    [NotNull]
    RdUnitTestDebuggerSessionBase GetSessionDescriptor(
      [NotNull] IRuntimeDescriptor runtimeDescriptor,
      [NotNull] ProcessStartInfo startInfo,
      [NotNull] IUnitTestRun run);
  }
}
