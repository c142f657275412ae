/*
 * Changes how SQL Server database projects are loaded through the default MSBuild load strategy.
 * IsApplicable selects projects by their type GUID. For those projects, the load properties are
 * handed to the legacy sqlproj properties configurator and the target list is left unchanged.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.Application.platforms;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Strategies;

namespace Rider.Sqlproj.Host.LegacySupport;

[SolutionInstanceComponent(Instantiation.DemandAnyThreadSafe)]
public class DefaultLoadStrategyModificator : MsBuildDefaultLoadStrategy.IModificator
{
    private LegacySqlProjPropertiesConfigurator _propertiesConfigurator;

    public DefaultLoadStrategyModificator(LegacySqlProjPropertiesConfigurator propertiesConfigurator)
    {
        _propertiesConfigurator = propertiesConfigurator;
    }

    public bool IsApplicable(IProjectMark projectMark)
    {
        return projectMark.TypeGuid == ProjectTypesGuid.SqlServerDatabaseProject;
    }

    /// <summary>
    /// Left empty, so every target the default strategy requests is kept as is.
    /// </summary>
    public void ModifyTargets(List<String> targets)
    {
    }

    public void ModifyProperties(IDictionary<String, String> properties)
    {
        _propertiesConfigurator.AddProperties(properties);
    }
}
