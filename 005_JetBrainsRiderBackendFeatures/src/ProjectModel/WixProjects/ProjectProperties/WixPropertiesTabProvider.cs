/*
 * Adds a WiX settings tab to MSBuild project properties, shown only for WiX projects. Its Order
 * value of 30 ranks it among the other tab providers. CreateSections builds two sections of text
 * boxes, each bound by name to an MSBuild property in the properties dictionary.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils;

namespace JetBrains.Rider.Backend.Features.ProjectModel.WixProjects.ProjectProperties
{
    [ShellComponent]
    public class WixPropertiesTabProvider : IMsBuildPropertiesTabProvider
    {
        public int Order => 30;
        public string TabTitle => Strings.WiXSettings_Text;

        public bool IsApplicable(IProject project)
        {
            return project.IsWixProject();
        }

        public ICollection<RdEditPropertySection> CreateSections(Lifetime lifetime, IProject project,
            Dictionary<string, RdCalculateProperty> properties, IMsBuildPreserver preserver)
        {
            // AddTextBox returns a section, which is fed into the next call. The inner call adds
            // the Compiler box and the outer call adds the Linker box, so both end up in one
            // additional tool options section.
            var buildSection = MsBuildEditPropertyItemBuilder.AddTextBox(
                MsBuildEditPropertyItemBuilder.AddTextBox(
                    EditPropertyItemBuilder.Section(Strings.AdditionalToolOptions_Caption),
                    properties, "CompilerAdditionalOptions",
                    Strings.Compiler_TextBox_Caption, true),
                properties, "LinkerAdditionalOptions",
                Strings.Linker_TextBox_Caption, true);

            var pathSection = MsBuildEditPropertyItemBuilder.AddTextBox(
                EditPropertyItemBuilder.Section(Strings.Paths_SectionTitle),
                properties, "IncludeSearchPaths",
                Strings.IncludePaths_TextBox_Caption, true);

            // The build options section comes first and the paths section second.
            return new[] { buildSection, pathSection };
        }
    }
}
