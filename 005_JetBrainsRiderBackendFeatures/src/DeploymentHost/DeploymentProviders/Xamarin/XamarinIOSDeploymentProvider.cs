/*
 * Deploys Xamarin iOS, watchOS and tvOS projects by running MSBuild targets through the solution
 * builder. Deploy resolves the project from the arguments under a read lock. It then builds one
 * list of global properties from the arguments, the custom properties provider and the extra
 * properties, and optionally runs a Restore target before the Build target. When the build
 * completes, it sets the session result, listing build errors and marking failure if there were
 * any. XamarinRunnableProjectKinds supplies the kind values that IsApplicable checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Rd.Base;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Backend.Features.SolutionBuilder.PropertiesProviders.Xamarin;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using CustomTarget = JetBrains.ProjectModel.Features.SolutionBuilders.CustomTarget;

namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Xamarin
{
    [SolutionComponent]
    public class XamarinIOSDeploymentProvider : IDeploymentProvider
    {
        private readonly ISolution mySolution;
        private readonly ISolutionBuilder mySolutionBuilder;
        private readonly XamarinIOsBuildCustomPropertiesProvider myCustomPropertiesProvider;

        public XamarinIOSDeploymentProvider(ISolution solution, ISolutionBuilder solutionBuilder, XamarinIOsBuildCustomPropertiesProvider customPropertiesProvider)
        {
            mySolution = solution;
            mySolutionBuilder = solutionBuilder;
            myCustomPropertiesProvider = customPropertiesProvider;
        }

        public bool IsApplicable(DeploymentArgsBase args)
        {
            // Requires both the argument type and one of three Apple project kinds; the Android
            // and macOS kinds are rejected.
            return args is XamarinIOSDeploymentArgs && (args.ProjectKind == XamarinRunnableProjectKinds.XamarinIOS || args.ProjectKind == XamarinRunnableProjectKinds.XamarinWatchOS || args.ProjectKind == XamarinRunnableProjectKinds.XamarinTvOS);
        }

        public void Deploy(DeploymentArgsBase args, DeploymentSession deploymentSession, Lifetime lifetime)
        {
            var typedArgs = args as XamarinIOSDeploymentArgs;
            // An argument of the wrong type ends the session with a failed result instead of
            // throwing.
            if (typedArgs == null)
            {
                deploymentSession.Result.Set(new FailedDeploymentResult("Deployment arguments are not applicable for provider XamarinAndroidDeploymentProvider", DeploymentResultStatus.Failed));
                return;
            }

            IProject project;
            // The project model is read under a read lock. The project is looked up by its file
            // path, parsed in the local interaction context.
            using (ReadLockCookie.Create())
                project = mySolution.FindProjectByProjectFilePath(typedArgs.ProjectFilePath.ParseVirtualPathSafe(InteractionContext.Local));

            if (project == null)
            {
                deploymentSession.Result.Set(new FailedDeploymentResult("Project file path is not valid", DeploymentResultStatus.Failed));
                return;
            }


            var properties = new List<GlobalProperty>();
            // Address, user and password are added only when non-empty, whereas
            // BuildingInsideVisualStudio is always sent as False.
            if (!typedArgs.Address.IsNullOrEmpty())
                properties.Add(new GlobalProperty("ServerAddress", typedArgs.Address));
            if (!typedArgs.User.IsNullOrEmpty())
                properties.Add(new GlobalProperty("ServerUser", typedArgs.User));
            var password = typedArgs.Password?.Contents;
            if (!password.IsNullOrEmpty())
                properties.Add(new GlobalProperty("ServerPassword", password));
            properties.Add(new GlobalProperty("BuildingInsideVisualStudio", "False"));

            if (!typedArgs.SdkVersion.IsNullOrEmpty())
                properties.Add(new GlobalProperty("SdkVersion", typedArgs.SdkVersion));

            // Debugger settings are sent only for debug runs; bool.ToString produces True or
            // False.
            if (typedArgs.Debug)
            {
                properties.Add(new GlobalProperty("IOSDebugOverWiFi", typedArgs.IsDebugOverWifi.ToString()));
                properties.Add(new GlobalProperty("IOSDebuggerPort", typedArgs.DebuggerPort.ToString()));
            }

            foreach (var (key, value) in myCustomPropertiesProvider.GetProperties())
            {
                // Each double quote is prefixed with a backslash, so a"b becomes a\"b before it is
                // passed as a property value.
                var normalizedValue = value.Replace("\"", "\\\"");
                properties.Add(new GlobalProperty(key, normalizedValue));
            }
            
            // For modern projects, a TargetiOSDevice property from the custom provider is dropped,
            // but only when SingleItem returns a match. Extra properties are added after this
            // step, so a TargetiOSDevice among them still gets through.
            if (XamarinUtils.IsModernXamarinProject(project))
            {
                var globalProperty = properties.SingleItem(x => x.Name == "TargetiOSDevice");
                if(globalProperty != null)
                    properties.Remove(globalProperty);
            }
            
            foreach (var (propertyName, propertyValue) in typedArgs.ExtraProperties)
                properties.Add(new GlobalProperty(propertyName, propertyValue));

            // Restore and Build share the same property list. Build is chained through
            // ContinueWith on the restore request, bound to the lifetime, and starts once restore
            // completes without checking restore errors.
            if (typedArgs.NeedRestore)
            {
                var builderRequest = mySolutionBuilder.CreateBuildRequest(new CustomTarget("Restore"), new[] {project}, SolutionBuilderRequestSilentMode.SilentMode, new SolutionBuilderRequestAdvancedSettings(null, false, false, properties, false, LoggerVerbosityLevel.Normal, false, false, true, false));
                builderRequest.ContinueWith(lifetime, _ => { RunBuild(); });
                mySolutionBuilder.ExecuteBuildRequest(builderRequest);
            }
            else
            {
                RunBuild();
            }

            // Local function that captures project, properties, session and lifetime. Its
            // continuation is attached before the request executes, and it is where the result is
            // set after a build.
            void RunBuild()
            {
                var builderRequest = mySolutionBuilder.CreateBuildRequest(new CustomTarget("Build"), new[] {project}, SolutionBuilderRequestSilentMode.SilentMode, new SolutionBuilderRequestAdvancedSettings(null, false, false, properties, false, LoggerVerbosityLevel.Normal, false, false, true, false));
                builderRequest.ContinueWith(lifetime, request =>
                {
                    // Build errors are turned into strings with ToString. HasErrors is read
                    // through .Value, so it must hold a value by the time the continuation runs.
                    deploymentSession.Result.Set(new XamarinIOSDeploymentResult(request.BuildErrors.Select(buildEvent => buildEvent.ToString()).ToList(), request.HasErrors.Value ? DeploymentResultStatus.Failed : DeploymentResultStatus.Success));
                });
                mySolutionBuilder.ExecuteBuildRequest(builderRequest);
            }
        }
    }

    /// <summary>
    /// Named project-kind values, each created from its own field name;
    /// XamarinIOSDeploymentProvider accepts only the iOS, watchOS and tvOS values.
    /// </summary>
    public static class XamarinRunnableProjectKinds
    {
        public static readonly RunnableProjectKind XamarinAndroid = new RunnableProjectKind(nameof(XamarinAndroid));
        public static readonly RunnableProjectKind XamarinIOS = new RunnableProjectKind(nameof(XamarinIOS));
        public static readonly RunnableProjectKind XamarinWatchOS = new RunnableProjectKind(nameof(XamarinWatchOS));
        public static readonly RunnableProjectKind XamarinTvOS = new RunnableProjectKind(nameof(XamarinTvOS));
        public static readonly RunnableProjectKind XamarinMacOS = new RunnableProjectKind(nameof(XamarinMacOS));
    }
}
