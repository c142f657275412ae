/*
 * A shell component that names SuspendFileSystemTrackerWhenInactive through IHideImplementation
 * and adds no members of its own.
 */
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.UI.Components;

namespace JetBrains.Rider.Backend.Features.FileSystem
{
  [ShellComponent(Instantiation.ActivateAsServiceDemand)]
  public class RiderFileSystemSuspender : IHideImplementation<SuspendFileSystemTrackerWhenInactive>
  {
  }
}
