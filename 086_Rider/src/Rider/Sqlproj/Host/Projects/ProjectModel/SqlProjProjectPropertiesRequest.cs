/*
 * Builds, once at construction, the list of project property names the project model should load,
 * taken by reflection from the fields of three shared property holder types.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel.MsBuild;
using JetBrains.ProjectModel.Properties;
using Rider.SqlProj.Shared;

namespace Rider.Sqlproj.Host.Projects.ProjectModel;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
public class SqlProjProjectPropertiesRequest : IProjectPropertiesRequest
{
    private readonly List<string> _requestedProperties = new();

    public SqlProjProjectPropertiesRequest()
    {
        // Names keep the order Project, Catalog, Other, and repeated names are not removed.
        _requestedProperties.AddRange(CreateProperties<SqlProjProperties.Project>());
        _requestedProperties.AddRange(CreateProperties<SqlProjProperties.Catalog>());
        _requestedProperties.AddRange(CreateProperties<SqlProjProperties.Other>());
    }

    public IEnumerable<string> RequestedProperties => _requestedProperties;

    private static IEnumerable<string> CreateProperties<T>()
    {
        var fields = typeof(T).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
        foreach (var field in fields)
        {
            // Static fields are read with a null target; each public static field must hold a
            // string, since the value is cast directly.
            yield return (string)field.GetValue(null)!;
        }
    }
}
