/*
 * Supplies the OutputType combo box on the MSBuild property page of WiX projects, in place of the
 * default output-type list. IsApplicable limits the provider to WiX projects. Add places a combo
 * box bound to the OutputType entry of the properties dictionary into the given section, offering
 * four fixed values.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Providers;

namespace JetBrains.Rider.Backend.Features.ProjectModel.WixProjects.ProjectProperties
{
    [ShellFeaturePart]
    public class WixOutputTypeListProvider : DefaultOutputTypeListProvider
    {
        /// <summary>
        /// Each entry pairs the MSBuild value written to the project (first argument) with a
        /// localized display string. The list is built once per instance and reused by every Add
        /// call.
        /// </summary>
        private readonly List<RdEditPropertyItemComboBoxValue> myItems =
            new List<RdEditPropertyItemComboBoxValue>
            {
                MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("Package",
                    Strings.WindowsInstallerPackageMsi_ComboBoxValue),
                MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("Module",
                    Strings.MergeModuleMsm_ComboBoxValue),
                MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("Library",
                    Strings.WiXLibraryWixlib_ComboBoxValue),
                MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("Bundle",
                    Strings.ExecutablePackageExe_ComboBoxValue),
            };

        public override bool IsApplicable(IProject project)
        {
            return project.IsWixProject();
        }

        public override void Add(Lifetime lifetime, RdEditPropertySection section, IProject project,
            Dictionary<string, RdCalculateProperty> properties, IMsBuildPreserver preserver)
        {
            // Only section and properties are used; lifetime, project and preserver are ignored.
            // The first item, "Package", is passed as the combo box's default value.
            MsBuildEditPropertyItemBuilder.AddComboBox(section, properties,
                "OutputType",
                Strings.OutputType_ComboBox_Caption, myItems, myItems[0]);
        }
    }
}
