/*
 * Decides whether the bulb menu uses the modern layout, based on a key in the IDE registry.
 */
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.MelbeTra.Feature.Services.Intentions.Impl;

namespace JetBrains.Rider.Backend.Features.Intentions;

[SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
public class RiderBulbItemsLayoutStyleProvider : BulbItemsLayoutStyleProvider
{
  private readonly IdeaRegistry myRegistry;

  public RiderBulbItemsLayoutStyleProvider(IdeaRegistry ideaRegistry)
  {
    myRegistry = ideaRegistry;
  }

  /// <summary>
  /// Before the registry is initialized the modern layout is used; after that, the
  /// rider.intention.modern.menu.style key decides.
  /// </summary>
  public override bool UseModernLayout => !myRegistry.IsInitialized || myRegistry.GetBoolean("rider.intention.modern.menu.style", false, false);
}
