/*
 * Adds two combo boxes, TargetPlatformVersion and TargetPlatformMinVersion, to the edit-properties
 * section of app-container projects, after the default target framework entries. The target list
 * has one item per installed SDK. The minimum list merges the previous platforms of all SDKs into
 * one item per version. Both lists are sorted descending by item Id, and the first item is the
 * default. That default is null when no SDK is installed.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.TargetFrameworks;
using JetBrains.Rider.Model;
using JetBrains.Rider.Backend.Resources;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Providers;
// MelbeTra disable StringLiteralTypo

namespace JetBrains.Rider.Backend.Features.ProjectModel.Uwp.View
{
    [ShellFeaturePart]
    public class UwpTargetFrameworkListProvider : DefaultTargetFrameworkListProvider
    {
        private readonly UwpSdkManager myManager;

        public UwpTargetFrameworkListProvider(RiderTargetFrameworkProvider targetFrameworkProvider, UwpSdkManager manager) : base(targetFrameworkProvider)
        {
            myManager = manager;
        }

        public override bool IsApplicable(IProject project)
        {
            return project.IsAppContainerProject();
        }

        public override void Add(Lifetime lifetime, RdEditPropertySection section, IProject project, Dictionary<string, RdCalculateProperty> properties, IMsBuildPreserver preserver)
        {
            // The base provider's entries are added first, so the two UWP combo boxes appear after
            // them in the section.
            base.Add(lifetime, section, project, properties, preserver);
            var installedSdks = myManager.GetSdks();
            var targetPlatformVersions = installedSdks
                .Select(x => CreateComboBoxValue(x.Platform.Version, x.Platform.Name))
                .OrderByDescending(x => x.Id)
                .ToList();


            MsBuildEditPropertyItemBuilder.AddComboBox(
                section,
                properties,
                "TargetPlatformVersion",
                Strings.TargetPlatform_ComboBox_Caption,
                targetPlatformVersions,
                targetPlatformVersions.FirstOrDefault());

            // Different SDKs can list the same previous platform. Distinct removes exact
            // duplicates, and grouping by version leaves one item per version even when the names
            // differ.
            var targetPlatformMinVersions = installedSdks
                .SelectMany(x => x.PreviousPlatforms)
                .Distinct()
                .ToLookup(x => x.Version, x => x.Name)
                .Select(nameGroup => CreateComboBoxValue(nameGroup.Key, ChooseMinPlatformName(nameGroup)))
                .OrderByDescending(x => x.Id)
                .ToList();

            MsBuildEditPropertyItemBuilder.AddComboBox(
                section,
                properties,
                "TargetPlatformMinVersion",
                Strings.MinimumPlatform_ComboBox_Caption,
                targetPlatformMinVersions,
                targetPlatformMinVersions.FirstOrDefault());
        }

        private static string ChooseMinPlatformName(IGrouping<System.Version, string> nameGroup)
        {
            // The longest name wins. For example, the names "A" and "ABC" for one version give
            // "ABC". OrderBy is stable, so among names of equal length the one that came last in
            // the group is chosen.
            return nameGroup.OrderBy(x => x.Length).Last();
        }

        private static RdEditPropertyItemComboBoxValue CreateComboBoxValue(System.Version version, string name)
        {
            // The stored value is the version's string form, while the displayed text comes from
            // UwpUtils.PresentPlatform.
            var valueVersion = version.ToString();
            var presentation = UwpUtils.PresentPlatform(version, name).TODO();
            return MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(valueVersion, presentation);
        }
    }
}
