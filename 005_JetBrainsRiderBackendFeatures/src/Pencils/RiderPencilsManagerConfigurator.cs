/*
 * Per-solution component that switches the pencils feature on or off from the IDE registry; it is
 * created on demand and holds only the registry it is given.
 */
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.MelbeTra.Feature.Services.Pencils;

namespace JetBrains.Rider.Backend.Features.Pencils;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class RiderPencilsManagerConfigurator : PencilsManagerConfigurator
{
  private readonly IdeaRegistry myRegistry;

  public RiderPencilsManagerConfigurator(IdeaRegistry registry)
  {
    myRegistry = registry;
  }

  public override bool IsEnabled()
  {
    // Reads the registry key with a default of false, so pencils stay off unless the key is set to
    // true.
    return myRegistry.GetBoolean("rider.pencils.enabled", false);
  }
}
