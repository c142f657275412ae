/*
 * Shell component listing Info.plist and AndroidManifest.xml as the deploy condition item names,
 * as a new array on every read.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.MsBuild;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.MsBuild
{
  [ShellComponent]
  public class XamarinProjectDeployConditions : IProjectDeployConditions
  {
    public ICollection<string> ItemNames => new[] {"Info.plist", "AndroidManifest.xml"};
  }
}
