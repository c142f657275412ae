/*
 * Supplies the Visual Basic parts of the project properties editor. It applies only to projects
 * whose properties are VBProjectProperties and which the base class also accepts. It builds the
 * ordered list of language versions for the base class, adds combo boxes for the four VB Option
 * settings, and builds an inspection-tab combo box that reads the VB language level from the
 * project and writes the chosen level back through VBLanguageProperty, registered with the
 * settings preserver.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.VB;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.DotSettings;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Extensions;
using JetBrains.MelbeTra.Feature.Services.VB.PropertiesExtender;
using JetBrains.MelbeTra.Psi.VB.Impl;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Extensions
{
  [ShellFeaturePart]
  public class VBLanguageSpecificItemsProvider : LanguageSpecificItemsProviderBase<VBLanguageVersion, VBLanguageLevel>
  {
    //Using private readonly VBLanguageVersion[] instead a private readonly IReadOnlyList<VBLanguageVersion> to avoid MelbeTra's warning: CoVariant array converted to IList
    private static readonly VBLanguageVersion[] ourSpecialVersions = {VBLanguageVersion.Default, VBLanguageVersion.Latest};

    public override bool IsApplicable(IProject project)
    {
      // The type test runs first, so the base check is skipped for non-VB projects.
      return project.ProjectProperties is VBProjectProperties && base.IsApplicable(project);
    }

    /// <summary>
    /// Lists Default and then Latest first, each only if available, followed by every other
    /// available enum value with the highest underlying value first. Example: if Default, Latest
    /// and values 14, 15 and 16 are all available, the result is Default, Latest, 16, 15, 14; if
    /// Latest is unavailable, it is simply left out.
    /// </summary>
    protected override IReadOnlyList<VBLanguageVersion> GetAvailableLanguageVersions(
      ILanguageVersionProjectProperty<VBLanguageVersion> projectProperty, IProject project,
      TargetFrameworkId targetFrameworkId)
    {
      var result = new List<VBLanguageVersion>();

      foreach (var version in ourSpecialVersions)
      {
        if (projectProperty.IsAvailable(version, project, targetFrameworkId))
          result.Add(version);
      }

      // The special versions are filtered out here so they never appear twice; this query is
      // deferred and only runs when AddRange enumerates it.
      var theRest = EnumEx.GetValues<VBLanguageVersion>()
                          .Where(it => !ourSpecialVersions.Contains(it))
                          .Where(it => projectProperty.IsAvailable(@it, project, targetFrameworkId))
                          .OrderByDescending(it => it);

      result.AddRange(theRest);

      return result;
    }

    protected override void AddAdditionalItems(RdEditPropertySection section, IProject project,
                                               Dictionary<string, RdCalculateProperty> properties)
    {
      // The same On and Off value objects are shared by the three Option combo boxes below.
      var onValue = MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("On", Strings.On_ComboBoxValue);
      var offValue = MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("Off", Strings.Off_ComboBoxValue);

      // Default values passed here and below: OptionExplicit On, OptionStrict Off, OptionInfer Off
      // and OptionCompare Binary.
      MsBuildEditPropertyItemBuilder.AddComboBox(section, properties, "OptionExplicit",
                                                 Strings.OptionExplicit_ComboBox_Caption,
                                                 new List<RdEditPropertyItemComboBoxValue> {onValue, offValue}, onValue);
      MsBuildEditPropertyItemBuilder.AddComboBox(section, properties, "OptionStrict",
                                                 Strings.OptionStrict_ComboBox_Caption,
                                                 new List<RdEditPropertyItemComboBoxValue> {onValue, offValue},
                                                 offValue);
      MsBuildEditPropertyItemBuilder.AddComboBox(section, properties, "OptionInfer",
                                                 Strings.OptionInfer_ComboBox_Caption,
                                                 new List<RdEditPropertyItemComboBoxValue> {onValue, offValue},
                                                 offValue);

      var binaryValue = MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("Binary",
                                                                                     Strings.Binary_ComboBoxValue);
      var textValue = MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("Text", Strings.Text_ComboBoxValue);
      
      MsBuildEditPropertyItemBuilder.AddComboBox(section, properties, "OptionCompare",
                                                 Strings.OptionCompare_ComboBox_Caption,
                                                 new List<RdEditPropertyItemComboBoxValue> {binaryValue, textValue},
                                                 binaryValue);
    }

    public override RdEditPropertyItemComboBox CreateLanguageLevelComboboxForInspectionTab(
      IProject project, IDotSettingsPreserver dotSettingsPreserver)
    {
      // The selected item's Id is parsed back with ToEnumSafe, so the ids written by
      // CollectMelbeTraSettingsVBLanguageLevelItems must be the enum names.
      return RegisterHandlerAndCreateComboBox(
        dotSettingsPreserver,
        currentValue =>
          VBLanguageProperty.SetVBLanguageProperty(project, currentValue.Id.ToEnumSafe<MelbeTraSettingsVBLanguageLevel>()),
          CollectMelbeTraSettingsVBLanguageLevelItems().ToList(),
      VBLanguageProperty.GetVBLanguageProperty(project).ToString(),
        Strings.VBLanguageLevel_Caption,
        "VBLanguageLevel#DotSettings",
        Strings.VBLanguageLevel_ToolTip);
    }

    /// <summary>
    /// Each item's id is the enum name from ToString and its label comes from
    /// VBLanguageLevelTypeConverter, so the setter above can parse the id back with ToEnumSafe; the
    /// current value is also passed as an enum name, which makes it match one of these ids.
    /// </summary>
    private IEnumerable<RdEditPropertyItemComboBoxValue> CollectMelbeTraSettingsVBLanguageLevelItems()
    {
      return EnumEx.GetValues<MelbeTraSettingsVBLanguageLevel>()
                   .Select(x => MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(
                     x.ToString(), VBLanguageLevelTypeConverter.XToString(x)
                   ));
    }
  }
}
