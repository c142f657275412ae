/*
 * Sets the NuGet feature switches for Rider: folder management is enabled and the Modern
 * disembowel mode is selected.
 */
using JetBrains.Application;
using JetBrains.ProjectModel.NuGet;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [ShellComponent]
  public class RiderNuGetFeaturesController : NuGetFeaturesController
  {
    public override bool FolderManagement => true;
    public override NuGetDisembowelMode Disembowel => NuGetDisembowelMode.Modern;
  }
}
