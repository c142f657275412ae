/*
 * Builds the Build tab of the properties editor for projects that IsEcmaScriptProject accepts. The
 * tab has one General section holding four plain text boxes and one text box with a browse button.
 * Each box is bound to an MSBuild property name and labelled with a localized string. The host
 * checks IsApplicable before asking CreateSections for content. Order is 10 here and 20 in the
 * deploy tab provider.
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
  public class EcmaScriptBuildPropertiesTabProvider : IMsBuildPropertiesTabProvider
  {
    public int Order => 10;

    /// <summary>
    /// These labels are read from the resources once, when the type is initialized, and are then
    /// reused for every project.
    /// </summary>
    public static readonly string TabName = Strings.EcmaScriptBuildPropertiesTab_Text;

    public static readonly string GeneralSectionTitle = Strings.General_SectionTitle;

    public static readonly string BuildCommandProperty = Strings.BuildCommand_Property;

    public static readonly string ProductionBuildCommandProperty = Strings.ProductionBuildCommand_Property;

    public static readonly string BuildOutputFolderProperty = Strings.BuildOutputFolder_Property;

    public static readonly string CleanCommandProperty = Strings.CleanCommand_Property;

    public static readonly string BuildCommandWorkingDirectoryProperty = Strings.BuildCommandWorkingDirectory_Property;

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
      // The section is threaded through each Add call, and each call's result feeds the next one,
      // so the boxes appear in call order. The quoted literals are the MSBuild property names; the
      // static fields are only the visible labels.
      var toolset = EditPropertyItemBuilder.Section(GeneralSectionTitle);

      // MelbeTra disable InvokeAsExtensionMethod
      var propertySections = MsBuildEditPropertyItemBuilder
        .AddTextBox(toolset, properties, "BuildCommand", BuildCommandProperty);
      propertySections = MsBuildEditPropertyItemBuilder
        .AddTextBox(propertySections, properties, "ProductionBuildCommand", ProductionBuildCommandProperty);
      propertySections = MsBuildEditPropertyItemBuilder
        .AddTextBox(propertySections, properties, "BuildOutputFolder", BuildOutputFolderProperty);
      propertySections = MsBuildEditPropertyItemBuilder
        .AddTextBox(propertySections, properties, "CleanCommand", CleanCommandProperty);
      // The working directory is the only entry that gets a browse button; the trailing true is
      // passed to the builder as it is.
      propertySections = MsBuildEditPropertyItemBuilder
        .AddTextBoxWithBrowseButton(propertySections, 
          properties,
          "BuildCommandWorkingDirectory",
          BuildCommandWorkingDirectoryProperty,
          true);
      // MelbeTra restore InvokeAsExtensionMethod

      return new[] { propertySections };
    }
  }
}
