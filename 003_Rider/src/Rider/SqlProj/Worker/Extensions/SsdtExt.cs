/*
 * Extension helpers over the SSDT schema model. They check annotations on model elements, walk
 * owner chains to find a schema, map a schema provider to a model options type, read
 * schema-compare filter bits and diff entries, and order elements by their owner links within a
 * collection. Several helpers accept null and return null or false instead of throwing.
 * GetOptionsForDsp throws when no usable options type is found.
 */
using JetBrains.Util;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Utilities.Sql;
using Microsoft.Data.Tools.Schema.Utilities.Sql.Common;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;
using Rider.SqlProj.Worker.Types;
using Microsoft.Data.Tools.Sql.DesignServices;

namespace Rider.SqlProj.Worker.Extensions;

internal static class SsdtExt
{
  /// <summary>
  /// True only for an SqlIndex with at least one SqlInlineIndexAnnotation; other element types
  /// return false without checking annotations.
  /// </summary>
  public static bool IsInlinedIndex(this IModelElement modelElement) =>
    modelElement is SqlIndex && modelElement.GetAnnotations<SqlInlineIndexAnnotation>().Count > 0;

  /// <summary>
  /// Same rule as IsInlinedIndex, applied to SqlConstraint and its inline constraint annotation.
  /// </summary>
  public static bool IsInlinedConstraint(this IModelElement modelElement) =>
    modelElement is SqlConstraint && modelElement.GetAnnotations<SqlInlineConstraintAnnotation>().Count > 0;

  public static bool IsGenerated(this IModelElement modelElement) =>
    modelElement.GetAnnotations<GeneratedSqlFileAnnotation>().Count > 0;

  /// <summary>
  /// A null element or missing owner info yields null instead of throwing.
  /// </summary>
  public static IModelElement? GetOwner(this IModelElement? modelElement) =>
    modelElement?.GetOwnerInfo()?.Owner;

  /// <summary>
  /// A null owner info, relationship entry or relationship class yields false.
  /// </summary>
  public static bool IsParentDecorator(this ModelElementOwnerInfo ownerInfo) =>
    ownerInfo?.OwnerRelationshipEntry?.RelationshipClass?.IsParentDecorator ?? false;

  public static bool IsFileTableSystemConstraint(this IModelElement element) => element.GetAnnotations<FileTableSystemDefinedObjectAnnotation>().Count > 0;

  /// <summary>
  /// Recursive walk: an element that is itself an ISqlSchemaObject reports its own schema;
  /// otherwise the search climbs owner by owner until it reaches a schema object. It returns null
  /// when the chain ends first. For example, a non-schema element whose owner is a schema object
  /// returns that owner's schema.
  /// </summary>
  public static SqlSchema? GetSchema(this IModelElement? element)
  {
    if (element == null)
      return null;

    if (element is ISqlSchemaObject sqlSchemaObject)
      return sqlSchemaObject.Schema;

    var owner = element.GetOwner();
    return owner?.GetSchema();
  }

  /// <summary>
  /// Null when the element's model is not a SqlSchemaModel.
  /// </summary>
  public static SqlSchemaModel? GetSqlSchemaModel(this IModelElement element) =>
    element.Model as SqlSchemaModel;

  /// <summary>
  /// Takes the display name in the requested style from the schema's UI services, then passes it
  /// through the NTFS illegal-character replacement.
  /// </summary>
  public static string? GetName(this SqlSchema schema, ElementNameStyle style = ElementNameStyle.SimpleName) => SqlFileUtils.ReplaceIllegalNtfsCharacters(schema.GetUIServices()?.GetElementName(schema, style), true, true);

  /// <summary>
  /// Creates a new instance of the options type matched to the provider and casts it to
  /// Sql80DatabaseModelOptions. It throws when no type matches or the matched type reports it is
  /// not available.
  /// </summary>
  public static Sql80DatabaseModelOptions? GetOptionsForDsp(this DatabaseSchemaProvider dsp)
  {
    var optionsType = GetOptionsType(dsp);
    if (optionsType == null || !optionsType.IsAvailable())
      throw new Exception("No options found for schema provider = " + dsp.GetType().Name);
    
    return (Sql80DatabaseModelOptions)Activator.CreateInstance(optionsType.GetUnderlyingType());
  }

  /// <summary>
  /// Chained type checks where the first match wins. Sql90 through Sql150 providers map to their
  /// same-numbered options. SqlDw uses Sql130 options, SqlAzure uses Sql100, and SqlAzureV12 uses
  /// Sql150. Any unrecognized provider falls back to Sql140.
  /// </summary>
  private static OptionalType GetOptionsType(DatabaseSchemaProvider dsp)
  {
    var type = dsp.GetType();

    if (KnownTypes.Providers.Sql90DatabaseSchemaProvider.Is(type))
      return KnownTypes.Options.Sql90DatabaseModelOptions;

    if (KnownTypes.Providers.Sql100DatabaseSchemaProvider.Is(type))
      return KnownTypes.Options.Sql100DatabaseModelOptions;

    if (KnownTypes.Providers.Sql110DatabaseSchemaProvider.Is(type))
      return KnownTypes.Options.Sql110DatabaseModelOptions;

    if (KnownTypes.Providers.Sql120DatabaseSchemaProvider.Is(type))
      return KnownTypes.Options.Sql120DatabaseModelOptions;

    if (KnownTypes.Providers.Sql130DatabaseSchemaProvider.Is(type))
      return KnownTypes.Options.Sql130DatabaseModelOptions;

    if (KnownTypes.Providers.Sql140DatabaseSchemaProvider.Is(type))
      return KnownTypes.Options.Sql140DatabaseModelOptions;

    if (KnownTypes.Providers.Sql150DatabaseSchemaProvider.Is(type))
      return KnownTypes.Options.Sql150DatabaseModelOptions;

    if (KnownTypes.Providers.SqlDwDatabaseSchemaProvider.Is(type))
      return KnownTypes.Options.Sql130DatabaseModelOptions;

    if (KnownTypes.Providers.SqlAzureDatabaseSchemaProvider.Is(type))
      return KnownTypes.Options.Sql100DatabaseModelOptions;

    if (KnownTypes.Providers.SqlAzureV12DatabaseSchemaProvider.Is(type))
      return KnownTypes.Options.Sql150DatabaseModelOptions;
    
    return KnownTypes.Options.Sql140DatabaseModelOptions;
  }

  /// <summary>
  /// Wraps the message as an error-severity DataSchemaError filed under the given category.
  /// </summary>
  public static void AddSchemaCompareError(this ErrorManager errorManager, string message, SchemaCompareErrorCategory category) =>
    errorManager.Add(new DataSchemaError(message, ErrorSeverity.Error), category);

  public static bool IsElement(this SchemaDiffEntry? schemaDiffEntry) => schemaDiffEntry is SchemaDiffEntryForElement;

  /// <summary>
  /// True when any of the four change flags (relationships, hierarchical children, properties,
  /// composing children) is set.
  /// </summary>
  public static bool HasChanges(this ModelComparisonChangeDefinition changeDefinition) => changeDefinition.IsRelationshipEntriesChanged ||
      changeDefinition.IsHierarchicalChildrenChanged || changeDefinition.IsPropertiesChanged || changeDefinition.IsComposingChildrenChanged;

  /// <summary>
  /// Decided by the element's runtime type through ImportConstants.IsScriptable.
  /// </summary>
  public static bool IsScriptable(this IModelElement modelElement) => ImportConstants.IsScriptable(modelElement.GetType());

  /// <summary>
  /// Handles only two-part names, with part 0 as the schema and part 1 as the name; an empty schema
  /// part defaults to dbo. For example, parts ["", "Orders"] give ("Orders", "dbo"). A one- or
  /// three-part name, or a null anywhere along the chain, gives null.
  /// </summary>
  public static (string Name, string Schema)? GetNameAndSchema(this SqlXmlSchemaCollection? schemaCollection)
  {
    if (schemaCollection?.Name?.Parts?.Count != 2)
      return null;
    
    var schemaPart = schemaCollection.Name.Parts[0];
    return (schemaCollection.Name.Parts[1], string.IsNullOrEmpty(schemaPart) ? "dbo" : schemaPart);
  }

  /// <summary>
  /// Returns the element's primary source, widened to the SysComments annotation span when that
  /// span fully contains the source. Otherwise the primary source is returned unchanged. For
  /// example, a source at offset 40 with length 10 lies inside an annotation at offset 30 with
  /// length 50 (30..80). The result is a new span 30..80 that carries the annotation's start line
  /// and column.
  /// </summary>
  public static ISourceInformation? PrimarySourceWithComments(this IModelElement modelElement)
  {
    if (modelElement is not IScriptSourcedModelElement scriptSourcedModelElement)
      return null;

    var sourceInformation = scriptSourcedModelElement.PrimarySource;
    if (sourceInformation == null)
      return null;

    // Functions are checked through their FunctionBody; other elements are checked directly.
    var annotation = modelElement.GetElementWithAnnotations().GetAnnotations<SysCommentsObjectAnnotation>().FirstOrDefault();
    if (annotation == null)
      return scriptSourcedModelElement.PrimarySource;

    // The source must lie wholly inside the annotation span; a partial overlap keeps the original
    // source.
    if (sourceInformation.Offset < annotation.Offset ||
        sourceInformation.Offset + sourceInformation.Length > annotation.Offset + annotation.Length)
      return scriptSourcedModelElement.PrimarySource;

    var fileSpan = new SourceCodePosition(true, annotation.Offset, annotation.Length, annotation.StartLine, annotation.StartColumn, sourceInformation.SourceName);
    return new SqlSourceInformation((SqlSchemaModel)modelElement.Model, (ISqlModelElement)modelElement, fileSpan);
  }

  private static IModelElement GetElementWithAnnotations(this IModelElement modelElement)
  {
    return modelElement switch
    {
      SqlFunction sqlFunction => sqlFunction.FunctionBody,
      _ => modelElement
    };
  }

  /// <summary>
  /// Orders the collection with TopoSort, using each element's owner as its dependency only when
  /// that owner is also in the collection. Owners outside the collection count as no dependency.
  /// </summary>
  public static IEnumerable<IModelElement> TopologicalSort(this ICollection<IModelElement> elementsToAdd) =>
    elementsToAdd.TopoSort(modelElement =>
    {
      var owner = modelElement.GetOwner();
      return owner != null && elementsToAdd.Contains(owner) ? owner : null;
    });

  /// <summary>
  /// The filter bits mark things to hide: a cleared Equals_Objects bit means equal objects are
  /// shown.
  /// </summary>
  public static bool AreEqualObjectsVisible(this SchemaCompareDataModel schemaCompareDataModel) => (schemaCompareDataModel.Filter & SchemaCompareFilterSetting.Equals_Objects) == 0;

  /// <summary>
  /// Same check as AreEqualObjectsVisible, applied to the Not_Supported_Deploy bit.
  /// </summary>
  public static bool AreUnsupportedObjectsVisible(this SchemaCompareDataModel schemaCompareDataModel) =>
    (schemaCompareDataModel.Filter & SchemaCompareFilterSetting.Not_Supported_Deploy) == 0;
}
