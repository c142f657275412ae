/*
 * Build step that embeds launcher executables for the process-enumerator worker into the Rider
 * backend subplatform. It first builds a command line that runs the worker's EntryPoint.Main by
 * assembly name, adding the runtime and binding-redirect arguments below. It then wraps that
 * command line in stuffing parameters, where each With call returns a value that must be
 * reassigned. Finally it hands the parameters to the launcher helper and returns the packaging
 * files that the helper produces.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.BindingRedirects;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Lifetimes;
using JetBrains.Util;

// MelbeTra disable once CheckNamespace
namespace JetBrains.Rider.Backend.MsClrProcessEnumerator.Worker.BuildScript
{
    public static class GenerateMsClrProcessEnumeratorLaunchers
    {
        /// <summary>
        /// Product name stamped into the launcher's product metadata further down.
        /// </summary>
        public static readonly string LauncherProductName = "RiderClrProcessEnumerator";

        [BuildStep]
        public static async Task<IReadOnlyCollection<SubplatformFileForPackagingFast>> CreateLaunchers(
            Lifetime lifetime, Application.BuildScript.Install.Launcher.LauncherInstallHelper launchergen, ILogger logger)
        {
            const string mainClass = "JetBrains.Rider.Backend.MsClrProcessEnumerator.Worker.EntryPoint";
            var cmd = new Application.BuildScript.Install.Launcher.LauncherCommandLineBuilder();
            
            cmd.AddArgsForRunningManagedMethodByAssemblyName("JetBrains.Rider.Backend.MsClrProcessEnumerator.Worker", mainClass, "Main");
            cmd.AddArg(Application.BuildScript.Install.Launcher.LauncherCommandLine.Name.NetClrVersionForLaunchingApp, 
                new System.Version(4, 0, 0, 0).ToString());
            cmd.AddArg(Application.BuildScript.Install.Launcher.LauncherCommandLine.Name.NetClrVersionForCoreside);
            cmd.AddArg(Application.BuildScript.Install.Launcher.LauncherCommandLine.Name.UseSsevxModeForCoreside);
                        
            // The redirects for the launcher's app domain come from the shared BindingRedirects
            // helper, the same class the app.config step uses.
            cmd.AddArg(Application.BuildScript.Install.Launcher.LauncherCommandLine.Name.AppDomainBindingRedirects, 
                BindingRedirects.GenerateLauncherAppDomainBindingRedirects());

            Application.BuildScript.Install.Launcher.LauncherInstallHelper.StuffingParams @params =
                new Application.BuildScript.Install.Launcher.LauncherInstallHelper.StuffingParams();
            
            // debug common artifacts are in \Rider\Rider.Backend
            @params = @params.WithSubplatform(
                new SubplatformName((RelativePath) "Rider\\Rider.Backend"));
            
            // Asks for two launcher configurations: an MSIL one and a native one for Windows x86.
            @params = @params.WithConfigurations(
                Application.BuildScript.Install.Launcher.LauncherConfig.CreateMsil(),
                Application.BuildScript.Install.Launcher.LauncherConfig.CreateNative(JetRuntimeId.WindowsX86)
            );
            
            @params = @params.WithAppIcon(Application.BuildScript.Application.CoreImages.GenericProductIcon);

            
            @params = @params.WithCommandLine(cmd);
            // The product metadata pairs the launcher product name with the global semantic
            // version.
            @params = @params.WithProduct(new ProductNameAndVersionArtifact("ExampleVendor", "ExampleVendor Ltd", LauncherProductName,
                GlobalDefines.SemanticVersion));

            // Awaits the helper and returns its collection of files to package unchanged.
            return await launchergen.EmbedInSubplatformAsync(lifetime, @params, logger);
        }
    }
}
