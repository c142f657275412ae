/*
 * Adds MSBuild properties that point legacy sqlproj builds at a bundled build directory whenever
 * the solution's build tool is not MsBuildTool.
 */
using System.Reflection;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.MSBuild.BuildTools;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Strategies;
using JetBrains.Util;

namespace Rider.Sqlproj.Host.LegacySupport;

[SolutionInstanceComponent(Instantiation.DemandAnyThreadSafe)]
public class LegacySqlProjPropertiesConfigurator(ISolutionToolset solutionToolset)
{
    public void AddProperties(IDictionary<string, string> properties)
    {
        // With MsBuildTool the dictionary is left untouched; otherwise any existing values for
        // these three keys are overwritten.
        if (solutionToolset.GetBuildTool() is MsBuildTool) return;
        var buildToolsPath = GetPathToBuildTools();
        properties["NetCoreBuild"] = "true";
        properties["NETCoreTargetsPath"] = buildToolsPath;
        properties["SystemDacpacsLocation"] = buildToolsPath;
    }

    private static string GetPathToBuildTools()
    {
        // Takes the parent of the parent of the path returned for this assembly, then appends
        // Rider.Sqlproj.Worker/BuildDirectory.
        var parent = FileSystemPathEx.GetPath(Assembly.GetExecutingAssembly()).Parent!.Parent;
        var currentModeDir = parent!.Combine("Rider.Sqlproj.Worker");
        var buildDirectory = currentModeDir.Combine("BuildDirectory");
        return buildDirectory.FullPath;
    }
}
