/*
 * Shell component that names the UWP package manifest as a deploy condition item; each read of
 * ItemNames builds a new one-element array.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.MsBuild;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Uwp
{
  [ShellComponent]
  public class UwpDeployConditions : IProjectDeployConditions
  {
    public ICollection<string> ItemNames => new[]
    {
      "Package.appxmanifest"
    };
  }
}
