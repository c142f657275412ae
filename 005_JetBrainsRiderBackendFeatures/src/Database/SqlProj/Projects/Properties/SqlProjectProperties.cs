/*
 * Copies MSBuild properties of a SQL project configuration into a shared viewable map of
 * RdSqlProjectProperty. The property names come from the public static string fields of three
 * SqlProjProperties classes, found by reflection once per instance. Sync looks each name up
 * case-insensitively, writes those it finds, and then always writes TargetFramework.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Extensions;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using Rider.SqlProj.Shared;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Properties;

internal class SqlProjectProperties
{
	private readonly IViewableMap<string, RdSqlProjectProperty> myRdSqlProjectProperties;

	private readonly IReadOnlyCollection<FieldInfo> myProjectPropertiesFields = CreateProperties();

    public SqlProjectProperties([NotNull] IViewableMap<string, RdSqlProjectProperty> rdSqlProjectProperties)
    {
        myRdSqlProjectProperties = rdSqlProjectProperties;
    }

    public void Sync([CanBeNull] IProjectConfiguration configuration)
    {
	    if (configuration is null)
		    return;

	    FillProperties(configuration);
    }

    private void FillProperties([NotNull] IProjectConfiguration configuration)
    {
	    var projectProperties = configuration.GetIgnoreCaseProperties();
	    foreach (var propertyField in myProjectPropertiesFields)
	    {
		    // A static field is read with a null instance. The field's value is the MSBuild
		    // property name, used both as the lookup key and as the map key.
		    var propertyName = (string)propertyField.GetValue(null);
		    var propertyValue = projectProperties.GetReadOnlyValueSafe(propertyName);
		    // A property that is absent is neither written nor removed, so a value from an earlier
		    // Sync stays in the map.
		    if (propertyValue != null)
			    myRdSqlProjectProperties[propertyName] = new(propertyName, propertyValue);
        }

	    var targetFrameworkValue = configuration.TargetFrameworkId.UniqueString;
	    // This is written last, so it overrides any TargetFramework entry the loop produced.
	    myRdSqlProjectProperties["TargetFramework"] = new("TargetFramework", targetFrameworkValue);
    }

    private static IReadOnlyCollection<FieldInfo> CreateProperties() =>
	    CreateProperties<SqlProjProperties.Project>()
		    .Union(CreateProperties<SqlProjProperties.Catalog>())
		    .Union(CreateProperties<SqlProjProperties.Other>())
		    .ToArray();

    /// <summary>
    /// Constants are included because they are public static fields. Fields that are not strings
    /// are skipped.
    /// </summary>
    private static IEnumerable<FieldInfo> CreateProperties<T>() =>
	    typeof(T).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
		    .Where(x => x.FieldType == typeof(string));
}
