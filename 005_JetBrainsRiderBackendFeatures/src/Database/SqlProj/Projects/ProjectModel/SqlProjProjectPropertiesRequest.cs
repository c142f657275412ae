/*
 * Supplies the project property names to request, gathered by reflection from the public static
 * fields of three shared constant classes. The constructor fills the list once, and
 * RequestedProperties returns that same list each time.
 */
using System.Collections.Generic;
using System.Reflection;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.ProjectModel;

[ShellComponent]
public class SqlProjProjectPropertiesRequest : IProjectPropertiesRequest
{
    private readonly List<string> myRequestedProperties = new List<string>();

    public SqlProjProjectPropertiesRequest()
    {
        myRequestedProperties.AddRange(CreateProperties<global::Rider.SqlProj.Shared.SqlProjProperties.Project>());
        myRequestedProperties.AddRange(CreateProperties<global::Rider.SqlProj.Shared.SqlProjProperties.Catalog>());
        myRequestedProperties.AddRange(CreateProperties<global::Rider.SqlProj.Shared.SqlProjProperties.Other>());
    }

    public IEnumerable<string> RequestedProperties => myRequestedProperties;

    private static IEnumerable<string> CreateProperties<T>()
    {
        // Reflection does not promise any field order, so the order of names within one class is
        // not fixed.
        foreach (FieldInfo propertyNameInfo in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            // GetValue(null) reads a static field; the cast needs every public static field to
            // hold a string, and any other value type would throw InvalidCastException.
            yield return (string)propertyNameInfo.GetValue(null);
        }
    }
}
