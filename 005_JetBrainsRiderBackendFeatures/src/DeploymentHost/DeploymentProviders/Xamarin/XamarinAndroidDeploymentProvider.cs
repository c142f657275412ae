/*
 * Deploys a Xamarin Android project by running the MSBuild "Install" target through the solution
 * builder. Deploy first resolves the project and solution directory under a read lock. It then
 * assembles global properties: the adb device selector, properties from the custom properties
 * provider, SolutionDir and, when found, TargetFramework. It creates a build request, attaches a
 * continuation that turns the build outcome into a session result, and only then executes the
 * request. Early exits set a failed result on the session instead of throwing.
 */
using System.Linq;
using JetBrains.Collections;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.SolutionBuilder.PropertiesProviders.Xamarin;
using JetBrains.Rider.Model;
using JetBrains.Util;
using CustomTarget = JetBrains.ProjectModel.Features.SolutionBuilders.CustomTarget;

namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Xamarin
{
    [SolutionComponent]
    public class XamarinAndroidDeploymentProvider : IDeploymentProvider
    {
        private readonly ISolution mySolution;
        private readonly ISolutionBuilder mySolutionBuilder;
        private readonly XamarinAndroidBuildCustomPropertiesProvider myCustomPropertiesProvider;

        public XamarinAndroidDeploymentProvider(ISolution solution, ISolutionBuilder solutionBuilder, XamarinAndroidBuildCustomPropertiesProvider customPropertiesProvider)
        {
            mySolution = solution;
            mySolutionBuilder = solutionBuilder;
            myCustomPropertiesProvider = customPropertiesProvider;
        }

        public bool IsApplicable(DeploymentArgsBase args)
        {
            // Both the argument type and the project kind must match; Deploy relies on the type
            // check to read DeviceName.
            return args is XamarinAndroidDeploymentArgs && args.ProjectKind == XamarinRunnableProjectKinds.XamarinAndroid;
        }

        public void Deploy(DeploymentArgsBase args, DeploymentSession deploymentSession, Lifetime lifetime)
        {
            // Repeats the type check because Deploy can be reached without a prior IsApplicable
            // call.
            if (!(args is XamarinAndroidDeploymentArgs androidDeployArgs))
            {
                deploymentSession.Result.Set(new FailedDeploymentResult("Deployment arguments are not applicable for provider XamarinAndroidDeploymentProvider",
                    DeploymentResultStatus.Failed));
                return;
            }
            IProject project;
            VirtualFileSystemPath solutionDir;
            // Project model lookups happen under a read lock; only the project and solution
            // directory are captured, so the build setup below runs outside it.
            using (ReadLockCookie.Create())
            { 
                project = mySolution.FindProjectByProjectFilePath(VirtualFileSystemPathExtensions.ParseVirtualPathSafe(args.ProjectFilePath, InteractionContext.Local));
                if (project == null)
                {
                    deploymentSession.Result.Set(new FailedDeploymentResult("Project file path is not valid",
                        DeploymentResultStatus.Failed));
                    return;
                }
                solutionDir = project.GetSolution().SolutionDirectory;
            }
            
            // The device name becomes an adb serial selector; for example, DeviceName
            // "emulator-5554" yields AdbTarget "-s emulator-5554".
            var customProperties = new System.Collections.Generic.List<GlobalProperty>
            {
                new GlobalProperty("AdbTarget", "-s " + androidDeployArgs.DeviceName)
            };

            var otherProps = myCustomPropertiesProvider.GetProperties();

            foreach (var (key, value) in otherProps)
            {
              customProperties.Add(new GlobalProperty(key, value));
            }
            var globalDir = solutionDir.FullPath;
            // MSBuild expects SolutionDir to end with a separator, for example "C:\Sol" becomes
            // "C:\Sol/" while "C:\Sol\" is kept as is.
            var dir = globalDir.EndsWith("/") || globalDir.EndsWith("\\")
              ? globalDir
              : globalDir + "/"; // end a directory with a / for MSBuild property
            customProperties.Add(new GlobalProperty("SolutionDir", dir));

            // TargetFramework is added only when a Xamarin Android framework id comes back;
            // otherwise the project's own setting applies.
            var targetFramework = project.TargetFrameworkIds.SingleItem(x =>
              x.IsXamarinAndroid);
            if (targetFramework != null)
            {
              customProperties.Add(new GlobalProperty("TargetFramework", targetFramework.TryGetShortIdentifier()));
            }
            
            // The request builds only this project, with the custom "Install" target and the
            // collected properties passed as MSBuild global properties.
            var buildRequest = mySolutionBuilder.CreateBuildRequest(new CustomTarget("Install"), new[] {project}, extraSettings: new SolutionBuilderRequestAdvancedSettings(additionalMsBuildMetaProperties: customProperties));

            // The continuation is tied to the deployment lifetime. Build errors become strings,
            // and HasErrors alone decides between Failed and Success.
            buildRequest.ContinueWith(lifetime, builderRequest =>
            {
                deploymentSession.Result.Set(new XamarinAndroidDeploymentResult(
                    builderRequest.BuildErrors.Select(buildEvent => buildEvent.ToString()).ToList(),
                    builderRequest.HasErrors.Value
                        ? DeploymentResultStatus.Failed
                        : DeploymentResultStatus.Success));
            });
            
            // Execution starts after the continuation is attached, so the completion handler is in
            // place before the build can finish.
            mySolutionBuilder.ExecuteBuildRequest(buildRequest);
        }
    }
}
