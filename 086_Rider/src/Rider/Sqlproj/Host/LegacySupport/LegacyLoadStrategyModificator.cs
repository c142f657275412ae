/*
 * Hooks into the legacy MSBuild load strategy for projects whose type GUID matches the SQL Server
 * database project type. It leaves targets unchanged and adds build properties through
 * LegacySqlProjPropertiesConfigurator.
 */
using JetBrains.Application.Parts;
using JetBrains.Application.platforms;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Strategies;

namespace Rider.Sqlproj.Host.LegacySupport;

[SolutionInstanceComponent(Instantiation.DemandAnyThreadSafe)]
public class LegacyLoadStrategyModificator : MsBuildLegacyLoadStrategy.IModificator
{
    private LegacySqlProjPropertiesConfigurator _propertiesConfigurator;
    
    public LegacyLoadStrategyModificator(LegacySqlProjPropertiesConfigurator propertiesConfigurator)
    {
        _propertiesConfigurator = propertiesConfigurator;
    }

    public bool IsApplicable(IProjectMark projectMark)
    {
        return projectMark.TypeGuid == ProjectTypesGuid.SqlServerDatabaseProject;
    }

    public void ModifyTargets(List<string> targets)
    {
    }

    /// <summary>
    /// The dictionary passed in is changed in place; when the solution's build tool is MsBuildTool,
    /// the configurator adds nothing.
    /// </summary>
    public void ModifyProperties(IDictionary<string, string> properties) => _propertiesConfigurator.AddProperties(properties);
}
