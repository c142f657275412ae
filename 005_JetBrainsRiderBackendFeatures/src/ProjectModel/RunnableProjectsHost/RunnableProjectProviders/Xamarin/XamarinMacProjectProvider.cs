/*
 * Builds a Xamarin macOS RunnableProject for projects that pass the Xamarin Mac check or target
 * Mac Catalyst, and returns null when the project file is missing. Outputs are gathered first, one
 * per Mac or Catalyst target framework whose managed configuration reports an EXE output type, and
 * the method returns null if there are none. Custom attributes then carry the assembly name,
 * Info.plist path and SDK root when found. An IsCatalyst flag is added on every path that builds a
 * result.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Xamarin;
using JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.Utils;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.Rider.Model;
using JetBrains.Util;


namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders.Xamarin
{
    /// <summary>
    /// Unlike the iOS, tvOS and watchOS providers, this one is a solution component.
    /// </summary>
    [SolutionComponent]
    public class XamarinMacProjectProvider : XamarinProjectProviderBase
    {
        public override RunnableProject CreateRunnableProject(IProject project, string name,
            string fullName, IconModel icon)
        {
            // The nested checks reject a project only when it fails the Mac check and also has no
            // Catalyst target framework, so a Catalyst-only project still gets through.
            if (!project.IsXamarinMac())
                if (!project.TargetFrameworkIds.Any(x => x.IsXamarinMacCatalyst))
                    return null;

            if (!project.ProjectFileLocation.ExistsFile)
                return null;

            var projectOutputs = new List<ProjectOutput>();

            foreach (var targetFrameworkId in project.TargetFrameworkIds)
            {
                if (targetFrameworkId.IsXamarinMac || targetFrameworkId.IsXamarinMacCatalyst)
                {
                    // A target framework without a managed configuration is skipped and adds no
                    // entry.
                    var projectConfiguration =
                        project.ProjectProperties.TryGetConfiguration<IManagedProjectConfiguration>(targetFrameworkId);
                    if (projectConfiguration != null)
                    {
                        // Library and other non-EXE target frameworks add no output, so a project
                        // with only those ends in null below.
                        if (projectConfiguration.OutputType == ProjectOutputType.EXE)
                        {
                            projectOutputs.Add(ProjectOutputBuilder.Create(
                                targetFrameworkId.ToRdTargetFrameworkInfo(),
                                project.GetOutputFilePath(targetFrameworkId)
                                    .NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Platform),
                                new List<string>(),
                                project.GetOutputFilePath(targetFrameworkId).Directory.NormalizeSeparators(
                                    FileSystemPathEx.SeparatorStyle.Platform),
                                projectOutputPath: string.Empty));
                        }
                    }
                }
            }

            if (projectOutputs.IsEmpty())
                return null;

            var infoPlist = project.FindInfoPList();

            var customAttributes = new List<CustomAttribute>();

            // Both property lookups take the same Mac-or-Catalyst filter; a null result means the
            // attribute is left out.
            var assemblyName =
                project.GetUniqueRequestedProjectProperty("AssemblyName",
                    x => x.IsXamarinMac || x.IsXamarinMacCatalyst);
            if (assemblyName != null)
            {
                customAttributes.Add(new CustomAttribute(Key.AssemblyName, assemblyName));
            }

            // With an empty path the plist location attribute is left out.
            if (!infoPlist.IsEmpty)
            {
                customAttributes.Add(new CustomAttribute(Key.ProjectPlistLocation,
                    infoPlist.FullPath));
            }

            var xamarinSdkRoot = project.GetUniqueRequestedProjectProperty("_XamarinSdkRoot",
                x => x.IsXamarinMac || x.IsXamarinMacCatalyst);
            if (xamarinSdkRoot != null)
            {
                customAttributes.Add(new CustomAttribute(Key.XamarinSdkRoot, xamarinSdkRoot));
            }

            // Written as bool.ToString text: a project with one Mac and one Catalyst target
            // framework gets "True", a Mac-only one gets "False".
            customAttributes.Add(new CustomAttribute(Key.IsCatalyst,
                project.TargetFrameworkIds.Any(tfm => tfm.IsXamarinMacCatalyst).ToString()));

            // Mac and Catalyst projects alike get the XamarinMacOS kind.
            return new RunnableProject(name, fullName,
                project.ProjectFileLocation.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Platform),
                XamarinRunnableProjectKinds.XamarinMacOS, projectOutputs, new List<EnvironmentVariable>(), null,
                customAttributes);
        }
    }
}
