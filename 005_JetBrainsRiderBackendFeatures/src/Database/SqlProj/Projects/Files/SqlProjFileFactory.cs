/*
 * Turns a project file into its model description. Files without an .xsd extension become SQL
 * scripts with no properties. .xsd files become XML schema collections that carry the collection
 * name and, when set, the relational schema, both read from the file's properties. An .xsd file
 * without a collection name yields null, which callers skip.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Files
{
  internal static class SqlProjFileFactory
  {
    [CanBeNull]
    public static RdSqlProjectFile CreateFile([NotNull] IProjectFile projectFile)
    {
      // The comparison uses the platform's path comparison, so whether "Types.XSD" counts as .xsd
      // follows the file system's case rules.
      if (!projectFile.Location.ExtensionNoDot.Equals("xsd", FileSystemDefinition.PathStringComparison))
        return CreateSqlScriptFile(projectFile);
      return CreateXmlSchemaCollectionFile(projectFile);
    }

    [NotNull]
    static RdSqlProjectFile CreateSqlScriptFile([NotNull] IProjectFile projectFile)
    {
      return new RdSqlProjectFile(RdSqlProjectFileType.SqlScript,projectFile.Location.FullPath, null);
    }

    [CanBeNull]
    static RdSqlProjectFile CreateXmlSchemaCollectionFile([NotNull] IProjectFile projectFile)
    {
      var name = GetName(projectFile);
      // Without a collection name the file cannot be described, so it is left out instead of being
      // sent without a name.
      if (name is null)
        return null;
      var schema = GetSchema(projectFile);
      // The property list always starts with the collection name; RelationalSchema is appended
      // only when the file has one.
      var properties = new List<RdSqlProjectProperty> { new("XMLSchemaCollectionName", name) };
      if (schema != null)
        properties.Add(new RdSqlProjectProperty("RelationalSchema", schema));
      return new RdSqlProjectFile(RdSqlProjectFileType.XmlSchemaCollection, projectFile.Location.FullPath, properties);
    }

    [CanBeNull]
    static string GetName([NotNull] IProjectFile projectFile)
    {
      return projectFile.Properties.PropertiesCollection.GetReadOnlyValueSafe("XMLSchemaCollectionName");
    }

    [CanBeNull]
    static string GetSchema([NotNull] IProjectFile projectFile)
    {
      return projectFile.Properties.PropertiesCollection.GetReadOnlyValueSafe("RelationalSchema");
    }
  }
}
