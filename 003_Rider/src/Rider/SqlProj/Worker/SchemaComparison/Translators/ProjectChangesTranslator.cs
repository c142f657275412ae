/*
 * Maps each kind of project change to its Rd counterpart by copying fields one to one. The kinds
 * are a property set, an assembly reference added, updated or removed, and an XML schema
 * collection added, updated or removed.
 */
using System.Collections.Generic;
using System.Linq;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;

namespace Rider.SqlProj.Worker.SchemaComparison.Translators
{
  internal static class ProjectChangesTranslator
  {
    public static RdSetSqlProjectProperty ToRd(this SetProjectProperty setProjectProperty)
    {
      return new RdSetSqlProjectProperty(new RdSqlProjectProperty(setProjectProperty.PropertyName,
        setProjectProperty.PropertyValue));
    }

    public static RdSqlProjectAddOrUpdateAssemblyReference ToRd(this AddOrUpdateAssemblyReference reference)
    {
      var assemblyName = reference.SqlAssemblyName;
      var assemblyContents = reference.AssemblyContents;
      return new RdSqlProjectAddOrUpdateAssemblyReference(assemblyName, reference.Path,
        CreateProperties(reference.ReferenceProperties), assemblyContents);
    }

    /// <summary>
    /// Removals carry only identifying fields: the assembly name here, and name plus schema for an
    /// XML schema collection.
    /// </summary>
    public static RdSqlProjectRemoveAssemblyReference ToRd(this RemoveAssemblyReference reference)
    {
      return new RdSqlProjectRemoveAssemblyReference(reference.SqlAssemblyName);
    }

    public static RdSqlProjectAddOrUpdateXmlSchemaCollection ToRd(this AddOrUpdateXmlSchemaCollection xmlSchemaCollection)
    {
      return new RdSqlProjectAddOrUpdateXmlSchemaCollection(xmlSchemaCollection.Path, xmlSchemaCollection.Name, xmlSchemaCollection.Schema, xmlSchemaCollection.Definition);
    }

    public static RdSqlProjectRemoveXmlSchemaCollection ToRd(this RemoveXmlSchemaCollection xmlSchemaCollection)
    {
      return new RdSqlProjectRemoveXmlSchemaCollection(xmlSchemaCollection.Name, xmlSchemaCollection.Schema);
    }

    /// <summary>
    /// Flattens the reference properties into a list of name/value pairs in the dictionary's
    /// enumeration order; an empty dictionary gives an empty list.
    /// </summary>
    private static List<RdSqlProjectProperty> CreateProperties(IReadOnlyDictionary<string, string> properties)
    {
      return properties.Select(property => new RdSqlProjectProperty(property.Key, property.Value)).ToList();
    }
  }
}
