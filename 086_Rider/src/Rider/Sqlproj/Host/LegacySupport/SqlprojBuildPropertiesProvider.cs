/*
 * Supplies MSBuild custom properties: no global properties, and for legacy SQL projects the same
 * properties that the legacy load strategy gets from LegacySqlProjPropertiesConfigurator.
 */
using System.Collections.ObjectModel;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.MSBuild.Extensibility;

namespace Rider.Sqlproj.Host.LegacySupport;

[SolutionInstanceComponent(Instantiation.DemandAnyThreadSafe)]
public class SqlprojBuildPropertiesProvider(LegacySqlProjPropertiesConfigurator propertiesConfigurator)
    : IMsBuildCustomPropertiesProvider
{
    public IReadOnlyDictionary<string, string> GetGlobalProperties()
    {
        return ReadOnlyDictionary<string, string>.Empty;
    }

    public IReadOnlyDictionary<string, string> GetProjectProperties(IProject project,
        IReadOnlyDictionary<string, string> contextProperties, bool isBuildBeforeDeploy)
    {
        // Other projects get an empty dictionary; a legacy project also gets an empty one when the
        // build tool is MsBuildTool.
        if (!project.IsLegacySqlProject()) return ReadOnlyDictionary<string, string>.Empty;

        var dictionary = new Dictionary<string, string>();
        propertiesConfigurator.AddProperties(dictionary);

        return dictionary;
    }
}
