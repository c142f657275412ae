/*
 * Copies a project configuration's properties into a dictionary with case-insensitive keys, so
 * "TargetFramework" and "targetframework" find the same entry; if two keys differ only in case,
 * the value seen last wins.
 */
using JetBrains.Collections;
using JetBrains.ProjectModel.Properties;

namespace Rider.Sqlproj.Host.Extensions;

internal static class ProjectConfigurationExt
{
    public static Dictionary<string, string> GetIgnoreCaseProperties(this IProjectConfiguration configuration)
    {
        var dictionary = new Dictionary<string, string>(configuration.PropertiesCollection.Count,
            StringComparer.OrdinalIgnoreCase);
        foreach (var (key, value) in configuration.PropertiesCollection)
        {
            dictionary[key] = value;
        }

        return dictionary;
    }
}
