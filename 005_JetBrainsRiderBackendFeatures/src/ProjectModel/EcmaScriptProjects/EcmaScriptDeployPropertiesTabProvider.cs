/*
 * Builds the Deploy tab of the properties editor for projects that IsEcmaScriptProject accepts. It
 * holds one General section with a startup command text box and a working directory text box with
 * a browse button. It is built the same way as the build tab, and with Order 20 against that tab's
 * 10.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils;
using JetBrains.RdBackend.Common.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ProjectModel.EcmaScriptProjects
{
  [ShellComponent]
  public class EcmaScriptDeployPropertiesTabProvider : IMsBuildPropertiesTabProvider
  {
    public int Order => 20;

    public static readonly string TabName = Strings.EcmaScriptDeployPropertiesTab_Text;

    public static readonly string GeneralSectionTitle = Strings.General_SectionTitle;

    public static readonly string StartupCommandProperty = Strings.StartupCommand_Property;

    public static readonly string StartupCommandWorkingDirectoryProperty = Strings.StartupCommandWorkingDirectory_Property;

    public string TabTitle => TabName;

    public bool IsApplicable(IProject project)
    {
      return project.IsEcmaScriptProject();
    }

    public ICollection<RdEditPropertySection> CreateSections(
      Lifetime lifetime,
      IProject project,
      Dictionary<string, RdCalculateProperty> properties,
      IMsBuildPreserver preserver)
    {
      // Each builder call returns the section passed into the next call, so the entries appear in
      // this order. The literals are MSBuild property names; the static fields are the labels.
      var toolset = EditPropertyItemBuilder.Section(GeneralSectionTitle);

      // MelbeTra disable InvokeAsExtensionMethod
      var propertySections = MsBuildEditPropertyItemBuilder
        .AddTextBox(toolset, properties, "StartupCommand", StartupCommandProperty);
      // The trailing true is forwarded unchanged, as in the build tab's working directory entry.
      propertySections = MsBuildEditPropertyItemBuilder
        .AddTextBoxWithBrowseButton(propertySections, 
          properties,
          "StartupCommandWorkingDirectory",
          StartupCommandWorkingDirectoryProperty,
          true);
      // MelbeTra restore InvokeAsExtensionMethod

      return new[] { propertySections };
    }
  }
}
