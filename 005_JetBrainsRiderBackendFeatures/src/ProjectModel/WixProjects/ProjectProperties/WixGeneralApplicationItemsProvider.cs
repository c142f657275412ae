/*
 * Adds one text box, bound to the MSBuild property OutputName, to the general application section
 * of the project property editor, and it applies only to projects whose file extension is wixproj.
 */
using JetBrains.Application;
using JetBrains.Application.ComponentModel;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Providers;

namespace JetBrains.Rider.Backend.Features.ProjectModel.WixProjects.ProjectProperties
{
  [ShellFeaturePart]
  public class WixGeneralApplicationItemsProvider : GeneralApplicationItemsProvider
  {
    public override bool IsApplicable(IProject project)
    {
      return project.IsWixProject();
    }

    public override void Add(JetBrains.Lifetimes.Lifetime lifetime, RdEditPropertySection section, IProject project,
      System.Collections.Generic.Dictionary<string, JetBrains.Platform.MsBuildHost.Models.RdCalculateProperty> properties,
      IMsBuildPreserver preserver)
    {
      // Add does not call the base method, so OutputName is the only item this provider puts into
      // the section.
      MsBuildEditPropertyItemBuilder.AddTextBox(section, properties, "OutputName",
        Strings.OutputName_TextBox_Caption, false);
    }
  }
}
