/*
 * Declares the SQL project settings key with one boolean, and exposes that boolean for each
 * solution as a live property.
 */
using System.Reflection;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;

namespace Rider.Sqlproj.Host.Options;

[SettingsKey(typeof(Missing), "SQL Projects Settings")]
public class SqlProjSettings
{
    /// <summary>
    /// Defaults to false when no settings layer sets it.
    /// </summary>
    [SettingsEntry(false, "Create DDL data sources for database projects and synchronize them")]
    public bool SyncWithDdlDataSource;
}

[SolutionInstanceComponent]
public class SqlprojSettingsProvider
{
    public SqlprojSettingsProvider(Lifetime lifetime, ISolution solution, ISettingsStore settingsStore)
    {
        // A live binding to the solution's smart context lets the property follow later setting
        // changes until lifetime ends.
        var contextBindSettingsStore = settingsStore
            .BindToContextLive(lifetime,
                ContextRange.Smart(solution.ToDataContext()));

        SyncWithDdlDataSource = contextBindSettingsStore.GetValueProperty(lifetime, (SqlProjSettings key) => key.SyncWithDdlDataSource);
    }

    public readonly JetBrains.DataFlow.IProperty<bool> SyncWithDdlDataSource;
}
