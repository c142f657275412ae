// Stand-in for the vendor platform's LanguageSpecificItemsProviderBase: a shell part that gives the
// projects of its language their language version combo box (LangVersion, the versions the language's
// version property makes available for the project's first target framework) and the language's own
// items, and the combo box of the inspections' language level, whose choice its handler applies.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.DotSettings;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils;
using JetBrains.Rider.Model;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Extensions
{
  public abstract class LanguageSpecificItemsProviderBase<TVersion, TLevel> : ILanguageSpecificItemsProvider
  {
    /// <summary>Whether the project is of the language: the subclass checks its properties; a project the MSBuild host did not load has none.</summary>
    public virtual bool IsApplicable(IProject project) => project.ProjectProperties != null;

    protected abstract IReadOnlyList<TVersion> GetAvailableLanguageVersions(ILanguageVersionProjectProperty<TVersion> projectProperty, IProject project,
      TargetFrameworkId targetFrameworkId);

    protected virtual void AddAdditionalItems(RdEditPropertySection section, IProject project, Dictionary<string, RdCalculateProperty> properties)
    {
    }

    public abstract RdEditPropertyItemComboBox CreateLanguageLevelComboboxForInspectionTab(IProject project, IDotSettingsPreserver dotSettingsPreserver);

    public void AddItems(RdEditPropertySection section, IProject project, Dictionary<string, RdCalculateProperty> properties)
    {
      var property = Shell.Instance.GetComponent<ILanguageVersionProjectProperty<TVersion>>();
      var versions = GetAvailableLanguageVersions(property, project, project.TargetFrameworkIds.FirstOrDefault())
        .Select(version => MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(property.ToMsBuildValue(version), version.ToString())).ToList();
      section.AddComboBox(properties, "LangVersion", "Language version", versions, versions.FirstOrDefault());
      AddAdditionalItems(section, project, properties);
    }

    /// <summary>A combo box of the values with the current one selected, whose changed choice the handler applies.</summary>
    protected RdEditPropertyItemComboBox RegisterHandlerAndCreateComboBox(IDotSettingsPreserver dotSettingsPreserver, Action<RdEditPropertyItemComboBoxValue> handler,
      List<RdEditPropertyItemComboBoxValue> values, string currentValue, string caption, string id, string tooltip)
    {
      dotSettingsPreserver.RegisterHandler(id, item => handler(((RdEditPropertyItemComboBox)item).Value.Value));
      return EditPropertyItemBuilder.ComboBox(values, values.FirstOrDefault(value => value.Id == currentValue), caption, id);
    }
  }
}
