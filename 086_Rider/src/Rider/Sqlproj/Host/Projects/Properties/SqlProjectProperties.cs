/*
 * Keeps the last value sent for each SQL project property, and on Sync adds to a DeltaBuilder only
 * the properties whose value changed. The names come by reflection from the string fields of three
 * shared holder types, plus TargetFramework.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using Rider.Sqlproj.Host.Extensions;
using Rider.SqlProj.Shared;

namespace Rider.Sqlproj.Host.Projects.Properties;

internal class SqlProjectProperties
{
    /// <summary>
    /// Cache of the last property sent per name; entries are only added or replaced, never removed.
    /// </summary>
    private readonly Dictionary<string, RdSqlProjectProperty> _rdSqlProjectProperties = new();
    private readonly IReadOnlyCollection<FieldInfo> _projectPropertiesFields = CreateProperties();

    public void Sync(IProjectConfiguration configuration, DeltaBuilder deltaBuilder)
    {
        var propertyToValueMap = configuration.GetIgnoreCaseProperties();

        foreach (var field in _projectPropertiesFields)
        {
            var name = field.GetValue(null)?.ToString();
            if (name != null)
            {
                var newValue = propertyToValueMap.GetReadOnlyValueSafe(name);
                // A property with no value in the configuration produces no delta and leaves its
                // cached entry as it was.
                if (newValue != null)
                {
                    ProcessProperty(name, newValue, deltaBuilder);
                }
            }
        }

        ProcessProperty("TargetFramework", configuration.TargetFrameworkId.UniqueString, deltaBuilder);
    }

    private void ProcessProperty(string name, string newValue, DeltaBuilder deltaBuilder)
    {
        var rdSqlProjectProperty = new RdSqlProjectProperty(name, newValue);
        var currentValue = _rdSqlProjectProperties.GetReadOnlyValueSafe(name);
        // On the first sync the cache is empty, so every property found is sent; a later sync with
        // identical values sends nothing.
        if (rdSqlProjectProperty.Equals(currentValue))
        {
            return;
        }

        _rdSqlProjectProperties[name] = rdSqlProjectProperty;
        deltaBuilder.SetProperty(rdSqlProjectProperty);
    }
    
    private static IReadOnlyCollection<FieldInfo> CreateProperties()
    {
        // Union drops repeated FieldInfo objects, not equal names held by different fields.
        return CreateProperties<SqlProjProperties.Project>()
            .Union(CreateProperties<SqlProjProperties.Catalog>())
            .Union(CreateProperties<SqlProjProperties.Other>())
            .ToArray();
    }

    private static IEnumerable<FieldInfo> CreateProperties<T>()
    {
        return typeof(T).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
            .Where(x => x.FieldType == typeof(string));
    }
}
