/*
 * Turns a project that passes the Xamarin iOS check into a RunnableProject of the Xamarin iOS
 * kind. It returns null for any other project, or when the project file is not on disk. Custom
 * attributes and project outputs are both drawn from target frameworks that are iOS but not Mac
 * Catalyst. The attributes are written to the trace log before the result is built.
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
    public class XamarinIosProjectProvider : XamarinProjectProviderBase
    {
        /// <summary>
        /// Set once by the constructor; its only use is the trace of the custom attributes.
        /// </summary>
        private readonly ILogger myLogger;

        public XamarinIosProjectProvider(ILogger logger) =>
            myLogger = logger;

        public override RunnableProject CreateRunnableProject(
            IProject project,
            string name,
            string fullName,
            IconModel icon)
        {
            if (!project.IsXamarinIOS())
                return null;

            if (!project.ProjectFileLocation.ExistsFile)
                return null;

            // The filter matches the one used for the outputs below, so Catalyst target
            // frameworks, which the Mac provider accepts, are excluded here.
            var customAttributes =
                XamarinRunnableProjectUtils.GetCustomAttributesFromXamarinIosProject(project,
                    x => x.IsXamarinIOS && !x.IsXamarinMacCatalyst);

            myLogger.Trace(
                $"Custom Attributes for {project.Name}: {customAttributes.Select(x => x.ToString()).AggregateString("; ")}");

            // One output is built per matching target framework, with no output-type check; if
            // none match, the list is empty and a RunnableProject is still returned.
            var projectOutput = project.TargetFrameworkIds
                .Where(x => x.IsXamarinIOS && !x.IsXamarinMacCatalyst)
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
                XamarinRunnableProjectKinds.XamarinIOS, projectOutput, new List<EnvironmentVariable>(), null,
                customAttributes);
        }
    }
}
