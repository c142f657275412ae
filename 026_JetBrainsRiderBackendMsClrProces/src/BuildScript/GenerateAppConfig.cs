/*
 * Build step that produces the packaged app.config with binding redirects for this project. It
 * hands all of the work to the shared generator, keyed by this class's type and given every
 * assembly together with the product home directory.
 */
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.BindingRedirects;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;

// MelbeTra disable once CheckNamespace
namespace JetBrains.Rider.Backend.MsClrProcessEnumerator.Worker.BuildScript
{
    public class GenerateAppConfig
    {
        [BuildStep]
        public static SubplatformFileForPackagingFast[] Run(AllAssembliesOnEverything allass, ProductHomeDirArtifact homedir)
        {
            return BindingRedirects.GenerateAppConfigForBuildScriptClassOfThatProject<GenerateAppConfig>(allass, homedir);
        }
    }
}
