/*
 * Maps process start info and a unit test run to a debugger session descriptor, taking no runtime
 * descriptor, unlike the mapper interface.
 */
using System.Diagnostics;
using JetBrains.Application.Parts;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  [DerivedComponentsInstantiationRequirement(InstantiationRequirement.EXPLICIT)]
  public interface IDefaultRiderDebugSessionDescriptorMapping
  {
    /// <summary>
    /// The result and both parameters are annotated not-null.
    /// </summary>
    [NotNull]
    RdUnitTestDebuggerSessionBase GetSessionDescriptor([NotNull] ProcessStartInfo startInfo, [NotNull] IUnitTestRun run);
  }
}
