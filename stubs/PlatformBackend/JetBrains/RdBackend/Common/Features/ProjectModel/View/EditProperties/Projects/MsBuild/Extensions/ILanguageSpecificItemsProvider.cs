// Stand-in for the vendor platform's provider of a language's items of a project's properties: the
// language section of the General tab and the language level of the inspections' tab.
using System.Collections.Generic;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.DotSettings;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Extensions
{
  public interface ILanguageSpecificItemsProvider
  {
    bool IsApplicable(IProject project);
    void AddItems(RdEditPropertySection section, IProject project, Dictionary<string, RdCalculateProperty> properties);
    RdEditPropertyItemComboBox CreateLanguageLevelComboboxForInspectionTab(IProject project, IDotSettingsPreserver dotSettingsPreserver);
  }
}
