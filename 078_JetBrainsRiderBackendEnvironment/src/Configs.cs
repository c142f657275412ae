/*
 * A build step that obtains a deps.json file from the given assemblies and derives two runtime
 * config artifacts from it, both built from one shared property set.
 */
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.DepsJson;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using ID = JetBrains.Application.BuildScript;


namespace JetBrains.Rider.Backend.EnvironmentAnalyzer.BuildScript
{
    public sealed class Configs
    {
        [BuildStep]
        public static void Run(AllAssembliesOnSources aas, out ID.DepsJson.DepsJsonFile depsJsonFile, out ID.RuntimeConfigJsonArtifact[] runtimeConfigs)
        {
            depsJsonFile = aas.GetDepsJsonFile<Configs>();

            var properties = new ID.ConfigProperties { DefaultStackSize = 200_000, SetAppPaths = true};
            // The two entries differ only by the ".ni" suffix, so any change to the properties
            // affects both.
            runtimeConfigs = new[]
            {
                depsJsonFile.GetRuntimeConfigArtifact(properties),
                depsJsonFile.GetRuntimeConfigArtifact(properties, niSuffix:".ni")
            };            
        }
    }
}
