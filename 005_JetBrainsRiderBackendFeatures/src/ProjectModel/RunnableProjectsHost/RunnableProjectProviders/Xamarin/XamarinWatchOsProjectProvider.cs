/*
 * Turns a project that passes the Xamarin watchOS check, and whose project file exists, into a
 * RunnableProject of the Xamarin watchOS kind; otherwise it returns null. Custom attributes come
 * from the shared iOS-style helper, filtered to watchOS target frameworks. One project output is
 * built per watchOS target framework from its platform-normalised output file path and directory.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Xamarin;
using JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.Utils;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders.Xamarin
{
    [ShellComponent]
    public class XamarinWatchOsProjectProvider : XamarinProjectProviderBase
    {
        public override RunnableProject CreateRunnableProject(
            IProject project,
            string name,
            string fullName,
            IconModel icon)
        {
            if (!project.IsXamarinWatchOS())
                return null;

            if (!project.ProjectFileLocation.ExistsFile)
                return null;

            // Same helper as the iOS provider, given a watchOS filter; nothing is traced here.
            var customAttributes =
                XamarinRunnableProjectUtils.GetCustomAttributesFromXamarinIosProject(project, x => x.IsXamarinWatchOS);

            // There is no output-type check; with no watchOS target framework the list is empty
            // and a project is still returned.
            var projectOutput = project.TargetFrameworkIds
                .Where(x => x.IsXamarinWatchOS)
                .Select(tfm => ProjectOutputBuilder.Create(
                    tfm.ToRdTargetFrameworkInfo(),
                    project.GetOutputFilePath(tfm).NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Platform),
                    new List<string>(),
                    project.GetOutputFilePath(tfm).Directory.NormalizeSeparators(FileSystemPathEx.SeparatorStyle
                        .Platform),
                    projectOutputPath: string.Empty
                ))
                .ToList();

            // The environment variable list starts empty and the argument after it is null.
            return new RunnableProject(name, fullName,
                project.ProjectFileLocation.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Platform),
                XamarinRunnableProjectKinds.XamarinWatchOS, projectOutput, new List<EnvironmentVariable>(), null,
                customAttributes);
        }
    }
}
