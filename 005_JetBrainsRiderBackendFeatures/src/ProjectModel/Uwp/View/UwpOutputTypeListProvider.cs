/*
 * Replaces the default output type choices for app container projects with a single
 * AppContainerExe option. IsApplicable restricts it to projects for which IsAppContainerProject
 * returns true, and Add puts one OutputType combo box into the section, offering that option and
 * selecting it by default.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Providers;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Utils;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Uwp.View
{
  [ShellFeaturePart]
  public class UwpOutputTypeListProvider : DefaultOutputTypeListProvider
  {
    /// <summary>
    /// One list per provider instance, reused by every Add call; its first entry serves as the
    /// combo box default.
    /// </summary>
    private readonly List<RdEditPropertyItemComboBoxValue> myItems = new List<RdEditPropertyItemComboBoxValue>
    {
      MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("AppContainerExe",
                                                                    Strings.ApplicationContainer_Text)
    };

    public override bool IsApplicable(IProject project)
    {
      return project.IsAppContainerProject();
    }

    public override void Add(Lifetime lifetime, RdEditPropertySection section, IProject project,
                             Dictionary<string, RdCalculateProperty> properties, IMsBuildPreserver preserver)
    {
      // Both the choices and the default come from myItems, so AppContainerExe is the only value
      // offered.
      MsBuildEditPropertyItemBuilder.AddComboBox(section, properties, "OutputType", Strings.OutputType_ComboBox_Caption,
                                                  myItems, myItems[0]);
    }
  }
}
