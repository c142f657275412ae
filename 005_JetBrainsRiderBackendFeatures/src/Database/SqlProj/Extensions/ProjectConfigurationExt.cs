/*
 * Copies a project configuration's properties into a new dictionary whose keys are compared
 * case-insensitively.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Extensions;

internal static class ProjectConfigurationExt
{
  public static Dictionary<string, string> GetIgnoreCaseProperties([NotNull] this IProjectConfiguration configuration)
  {
    var properties = new Dictionary<string, string>(configuration.PropertiesCollection.Count, StringComparer.OrdinalIgnoreCase);
    // Add throws if two property names differ only in letter case.
    foreach (var (key, value) in configuration.PropertiesCollection)
      properties.Add(key, value);
    return properties;
  }
}
