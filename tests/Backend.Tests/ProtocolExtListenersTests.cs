using System.IO;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Rider.Backend.Features.ProtocolExtListeners;
using Xunit;

public class ProtocolExtListenersTests
{
  // The solution that the host opens stands in the IDE's model at a location that names it, so the
  // shell's manager of the protocol's ext listeners delivers its exts once its registrar starts.
  [Fact]
  public void TheOpenSolutionsExtsAreDeliveredUnderItsId()
  {
    using var definition = Lifetime.Define();
    var (_, container, solution) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var manager = container.GetComponent<ProtocolExtListenerManager>();
    Assert.Equal("[0]", manager.GetSolutionId(solution.GetProtocolSolution()));
  }
}
