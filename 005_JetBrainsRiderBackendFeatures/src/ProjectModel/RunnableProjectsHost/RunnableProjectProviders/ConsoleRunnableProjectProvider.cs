/*
 * Decides whether an SDK-style or .NET Core project can run as a console application and, if it
 * can, describes how to launch it. CreateRunnableProject first uses the debug properties, which
 * take over when they set StartAction to Program. Next it skips test projects whose entry point is
 * generated. Otherwise it asks ProjectRunnableOutputDetector for an output per target framework,
 * leaving out Xamarin frameworks. Start-URL attributes come from the configuration of the first
 * target framework. A null result means this provider does not offer the project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.ProjectsHost.Dependencies;
using JetBrains.ProjectModel.Properties.CSharp;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Extension;
using JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders;
using JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost.Utils;
using JetBrains.RdBackend.Common.Features.ProjectModel.TargetFrameworks;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.ProjectModel.Properties.VB;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
    [SolutionComponent]
    public class ConsoleRunnableProjectProvider : IRunnableProjectProvider
    {
        private readonly ILogger myLogger;
        private readonly ProjectDependenciesManager myProjectDependenciesManager;
        private readonly ProjectRunnableOutputDetector myProjectRunnableOutputDetector;

        public ConsoleRunnableProjectProvider(ILogger logger, ProjectDependenciesManager projectDependenciesManager, ProjectRunnableOutputDetector projectRunnableOutputDetector)
        {
            myLogger = logger;
            myProjectDependenciesManager = projectDependenciesManager;
            myProjectRunnableOutputDetector = projectRunnableOutputDetector;
        }

        /// <summary>
        /// This provider hides no runnable project kinds.
        /// </summary>
        public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds { get; } = EmptyList<RunnableProjectKind>.Instance;

        public RunnableProject CreateRunnableProject(IProject project, string name, string fullName, IconModel icon)
        {
            if (project.ProjectProperties.ProjectKind != ProjectKind.DOTNET_SDK_STYLE && project.ProjectProperties.ProjectKind != ProjectKind.DOTNET_CORE)
            {
                // Only new style projects are handled here
                return null;
            }

            // Returns null once any configured framework lacks StartAction "Program". Otherwise it
            // returns a project even when no outputs were collected, and in that case the
            // detection below never runs.
            var runnable = GetRunnableProjectFromProjectDebugConfiguration(project, name, fullName);
            if (runnable != null)
            {
                return runnable;
            }

            // A unit test project with a generated entry point is left to the unit test provider
            if (HasGeneratedEntryPoint(project))
            {
                myLogger.Trace("Project is .NET Core Unit test project and has generate program file, return null");
                return null;
            }

            var projectOutputs = new List<ProjectOutput>();
            foreach (var tfm in project.TargetFrameworkIds)
            {
                // Don't build anything for mobile - way too slow
                if (tfm.IsXamarinAndroid || tfm.IsXamarinMacios)
                    continue;

                // Frameworks for which the detector returns null add no output.
                var rdProjectOutput = myProjectRunnableOutputDetector.CalculateProjectOutput(project, tfm, areRunCommandPropertiesRequired: true);
                if (rdProjectOutput != null)
                {
                    projectOutputs.Add(rdProjectOutput);
                }
            }

            // With no output for any framework, the project is not offered.
            if (projectOutputs.IsEmpty())
            {
                myLogger.Trace("Project outputs is empty, return null");
                return null;
            }

            myLogger.Trace("ConsoleRunnableProjectProvider returned RunnableProject {0}", fullName);

            var customAttributes = new List<CustomAttribute>();
            var envVariables = new List<EnvironmentVariable>();

            // Native projects get native code debugging turned on through a custom attribute.
            if (project.IsProjectNative())
                customAttributes.Add(new CustomAttribute(Key.EnableNativeCodeDebug, "true"));

            // Only the first listed target framework is consulted for the start URL, whichever
            // frameworks follow it.
            var activeTfm = project.TargetFrameworkIds.FirstOrDefault();
            if (activeTfm != null)
            {
                // Only managed projects have this - not .vbproj
                var config = project.ProjectProperties.TryGetConfiguration<IManagedProjectConfiguration>(activeTfm);
                if (config != null)
                {
                    var startAction =
                        config.PropertiesCollection.GetReadOnlyValueSafe("StartAction");
                    var startUrl =
                        config.PropertiesCollection.GetReadOnlyValueSafe("StartExternalURL");
                    // Both must hold: StartAction exactly "URL" (case-sensitive) and a non-empty
                    // StartExternalURL. The project is then marked web based, with IsWebBased set
                    // to "True".
                    if (startAction == "URL" && !string.IsNullOrEmpty(startUrl))
                    {
                        customAttributes.Add(new CustomAttribute(Key.WebServerUrl, startUrl));
                        customAttributes.Add(new CustomAttribute(Key.IsWebBased, $"{true}"));
                    }
                }
            }

            // The kind is NetCoreApp when IsDotNetCoreProject holds, else Exe. The environment
            // variable list is always empty here.
            return new RunnableProject(name, fullName, project.ProjectFileLocation.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Platform), project.IsDotNetCoreProject() ? RunnableProjectKind.NetCoreApp : RunnableProjectKind.Exe, projectOutputs, envVariables, null, customAttributes);
        }

        private bool HasGeneratedEntryPoint(IProject project)
        {
            // All three must hold: a test SDK reference, a generated program file, and C# or VB
            // project properties.
            return IsDotNetCoreUnitTestProject(project) && HasGenerateProgramFile(project) &&
                   (project.ProjectProperties is CSharpProjectProperties ||
                    project.ProjectProperties is VBProjectProperties);
        }

        // This is a simplistic test that checks for a package reference. A more robust test would evaluate
        // wether or not testhost.dll would be copied to the output folder
        private bool IsDotNetCoreUnitTestProject(IProject project)
        {
            var dependenciesManager = myProjectDependenciesManager.GetDescriptor(project);
            // A project without a dependency descriptor is never treated as a test project. Only
            // root dependencies are checked, by a case-insensitive prefix match.
            if (dependenciesManager != null)
                return dependenciesManager.RootDependencies.Any(dependency =>
                    dependency.Name.StartsWith("Microsoft.NET.Test.Sdk", StringComparison.OrdinalIgnoreCase));
            return false;
        }

        // The property (for .NET Core projects) is GenerateProgramFile. A configured StartupObject means
        // the project has its own entry point
        private static bool HasGenerateProgramFile(IProject project)
        {
            // Semantics are kind of "one true" - if one configuration is explicit, we shouldn't continue, as
            // the project might have been intentionally disabled.
            var hasGeneratedEntryPoint = false;
            // Walks every active configuration; for example, with one configuration set to "false"
            // and another to "TRUE", and no StartupObject in either, the result is true.
            foreach (var configuration in project.ProjectProperties.ActiveConfigurations.Configurations)
            {
                // Any configuration with a non-empty StartupObject ends the search at once with
                // false, even if others set GenerateProgramFile.
                if (configuration is IManagedProjectConfiguration managedProjectConfiguration && managedProjectConfiguration.StartupObject.IsNotEmpty())
                    return false;

                var value = configuration.PropertiesCollection.GetReadOnlyValueSafe("GenerateProgramFile");

                hasGeneratedEntryPoint = hasGeneratedEntryPoint || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            }

            return hasGeneratedEntryPoint;
        }

        /// <summary>
        /// Builds a runnable project from the StartAction, StartProgram, StartArguments and
        /// working-directory properties of each target framework's active configuration. Frameworks
        /// without a configuration are skipped.
        /// </summary>
        private static RunnableProject GetRunnableProjectFromProjectDebugConfiguration(IProject project, string name, string fullName)
        {
            var projectOutputs = new List<ProjectOutput>();
            foreach (var tfm in project.TargetFrameworkIds)
            {
                var configuration = project.ProjectProperties.ActiveConfigurations.TryGetConfiguration(tfm);
                if (configuration != null)
                {
                    var startAction =
                        configuration.PropertiesCollection.GetReadOnlyValueSafe("StartAction",
                            string.Empty);
                    // A missing StartAction defaults to an empty string, so it also rejects the
                    // whole project, not just this framework.
                    if (startAction != "Program")
                    {
                        return null;
                    }

                    var startProgram =
                        FileSystemPath.TryParse(
                            configuration.PropertiesCollection.GetReadOnlyValueSafe(
                                "StartProgram", string.Empty));

                    // An empty StartProgram adds no output for this framework but does not abort
                    // the loop.
                    if (!startProgram.IsEmpty)
                    {
                        // Split on single spaces, dropping empty entries, so "a  b" gives ["a",
                        // "b"].
                        var arguments =
                            new List<string>(
                                configuration.PropertiesCollection.GetReadOnlyValueSafe(
                                    "StartArguments",
                                    string.Empty).Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries));
                        var workingDirectory =
                            FileSystemPath.TryParse(
                                configuration.PropertiesCollection.GetReadOnlyValueSafe(
                                    "StartWorkingDirectory",
                                    string.Empty));
                        var runWorkingDirectory =
                            FileSystemPath.TryParse(
                                configuration.PropertiesCollection.GetReadOnlyValueSafe(
                                    "RunWorkingDirectory",
                                    string.Empty));
                        // Precedence: RunWorkingDirectory, then StartWorkingDirectory, then the
                        // project file's directory when both are empty.
                        if (workingDirectory.IsNullOrEmpty() && runWorkingDirectory.IsNullOrEmpty())
                            workingDirectory = project.ProjectFileLocation.ToNativeFileSystemPath().Directory;
                        if (!runWorkingDirectory.IsNullOrEmpty())
                            workingDirectory = runWorkingDirectory;
                        projectOutputs.Add(ProjectOutputBuilder.Create(tfm.ToRdTargetFrameworkInfo(),
                            startProgram.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Platform), arguments,
                            workingDirectory.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Platform),
                            "" /* no runtime type identifier*/, null));
                    }
                }
            }

            // Always of kind Exe, with empty environment variable and attribute lists.
            return new RunnableProject(name, fullName, project.ProjectFileLocation.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Platform), RunnableProjectKind.Exe, projectOutputs, new List<EnvironmentVariable>(), null, new List<CustomAttribute>());
        }
    }
}
