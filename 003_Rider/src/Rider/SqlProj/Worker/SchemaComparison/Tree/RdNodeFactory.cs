/*
 * Converts schema-compare diff entries into Rd protocol nodes for one tree position at a time.
 * CreateNode picks a builder by the entry's type. Each builder copies the entry's flags,
 * translates its update type and the given inclusion state through
 * SchemaDiffInclusionStateTranslator, and only reports whether children exist, without building
 * them. The id is passed through unchanged, and only the two element builders use the description
 * provider injected at construction.
 */
using System;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Rider.SqlProj.Worker.SchemaComparison.Options.ObjectTypes.Description;
using Rider.SqlProj.Worker.SchemaComparison.Translators;
using Rider.SqlProj.Worker.Unsafe;

#nullable disable warnings

namespace Rider.SqlProj.Worker.SchemaComparison.Tree
{
  internal class RdNodeFactory
  {
    /// <summary>
    /// Gives the singular description text for element and top-level element nodes; it is set once
    /// in the constructor and is the factory's only state.
    /// </summary>
    private readonly IObjectDescriptionProvider myObjectDescriptionProvider;


    public RdNodeFactory(IObjectDescriptionProvider objectDescriptionProvider)
    {
      myObjectDescriptionProvider = objectDescriptionProvider;
    }

    /// <summary>
    /// Dispatches on EntryType; TopLevelElement and Element entries are cast to their subclasses,
    /// so an entry whose runtime type does not match its EntryType raises InvalidCastException, and
    /// any unlisted EntryType value raises ArgumentOutOfRangeException.
    /// </summary>
    public RdSchemaCompareNode CreateNode(int id, SchemaDiffEntry diffEntry, SchemaDiffInclusionState inclusionState)
    {
      switch (diffEntry.EntryType)
      {
        case SchemaDiffEntryType.Root:
          return CreateRoot(id, diffEntry, inclusionState);
        case SchemaDiffEntryType.TopLevelElement:
          return CreateTopLevelElement(id, (SchemaDiffEntryForTopLevelElement)diffEntry, inclusionState);
        case SchemaDiffEntryType.Element:
          return CreateElement(id, (SchemaDiffEntryForElement)diffEntry, inclusionState);
        case SchemaDiffEntryType.Folder:
          return CreateFolder(id, diffEntry, inclusionState);
        case SchemaDiffEntryType.Property:
          return CreateProperty(id, diffEntry, inclusionState);
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// The root always has an empty name, notChanged update type, and is neither excludable,
    /// refactored nor visible, and it ignores the entry's own UpdateType; notSupported takes
    /// IsNotSupportedWithNoDifferences as is, while the other builders negate it.
    /// </summary>
    private static RdSchemaCompareNode CreateRoot(int id, SchemaDiffEntry root, SchemaDiffInclusionState inclusionState)
    {
      return new RdSchemaCompareRoot(string.Empty, id, 
        RdSchemaCompareUpdateType.notChanged, 
        excludable: false, 
        refactored: false, 
        notSupported: root.IsNotSupportedWithNoDifferences(),
        equal: root.IsEqual(),
        changingExpression: root.IsComposing(),
        visible: false,
        inclusionState: SchemaDiffInclusionStateTranslator.ToRd(inclusionState),
        children: root.GetChildren() != null && root.GetChildren().Count > 0);
    }

    /// <summary>
    /// Folders use EntryName as the label and translate the entry's own UpdateType, unlike the
    /// root.
    /// </summary>
    private static RdSchemaCompareFolder CreateFolder(int id, SchemaDiffEntry folder, SchemaDiffInclusionState inclusionState)
    {
      return new RdSchemaCompareFolder(folder.EntryName, id,
        SchemaDiffInclusionStateTranslator.ToRd(folder.UpdateType),
        excludable: folder.IsExcludable(),
        refactored: folder.Refactored, 
        notSupported: !folder.IsNotSupportedWithNoDifferences(), 
        equal: folder.IsEqual(),
        changingExpression: folder.IsComposing(), 
        visible: folder.Visible,
        inclusionState: SchemaDiffInclusionStateTranslator.ToRd(inclusionState),
        children: folder.GetChildren() != null && folder.GetChildren().Count > 0);
    }

    
    /// <summary>
    /// The description comes from SourceElement, falling back to TargetElement when the source is
    /// null, so an entry present on only one side still gets a description.
    /// </summary>
    private RdSchemaCompareElement CreateElement(int id, SchemaDiffEntryForElement element, SchemaDiffInclusionState inclusionState)
    {
      return new RdSchemaCompareElement(myObjectDescriptionProvider.GetSingular(element.SourceElement ?? element.TargetElement),
        element.ElementClass.ClassName,
        new RdSchemaCompareNodeNames(element.SourceValue, element.TargetValue),
        id,
        SchemaDiffInclusionStateTranslator.ToRd(element.UpdateType),
        excludable: element.IsExcludable(),
        refactored: element.Refactored, 
        notSupported: !element.IsNotSupportedWithNoDifferences(),
        equal: element.IsEqual(), 
        changingExpression: element.IsComposing(),
        visible: element.Visible,
        inclusionState: SchemaDiffInclusionStateTranslator.ToRd(inclusionState),
        children: element.GetChildren() != null && element.GetChildren().Count > 0);
    }

    /// <summary>
    /// Property nodes are never excludable, and their names come from the update type rather than
    /// from source and target values.
    /// </summary>
    private static RdSchemaCompareProperty CreateProperty(int id, SchemaDiffEntry diffEntry, SchemaDiffInclusionState inclusionState)
    {
      return new RdSchemaCompareProperty(GetNodeNamesForProperty(diffEntry), id, 
        SchemaDiffInclusionStateTranslator.ToRd(diffEntry.UpdateType),
        excludable: false,
        refactored: diffEntry.Refactored,
        notSupported: !diffEntry.IsNotSupportedWithNoDifferences(),
        equal: diffEntry.IsEqual(),
        changingExpression: diffEntry.IsComposing(),
        visible: diffEntry.Visible,
        inclusionState: SchemaDiffInclusionStateTranslator.ToRd(inclusionState),
        children: diffEntry.GetChildren() != null && diffEntry.GetChildren().Count > 0);
    }

    /// <summary>
    /// One EntryName fills both sides, blanked by update type: Delete gives a null targetName, Add
    /// a null sourceName, any other type keeps both; the pair is built target first, then source.
    /// </summary>
    private static RdSchemaCompareNodeNames GetNodeNamesForProperty(SchemaDiffEntry diffEntry)
    {
      string targetName = diffEntry.UpdateType != SchemaUpdateType.Delete ? diffEntry.EntryName : null;
      string sourceName = diffEntry.UpdateType != SchemaUpdateType.Add ? diffEntry.EntryName : null;
      return new RdSchemaCompareNodeNames(targetName, sourceName);
    }

    /// <summary>
    /// Builds the same RdSchemaCompareElement shape as CreateElement from a top-level entry; only
    /// the order of the named arguments differs.
    /// </summary>
    private RdSchemaCompareElement CreateTopLevelElement(int id, SchemaDiffEntryForTopLevelElement element, SchemaDiffInclusionState inclusionState)
    {
      return new RdSchemaCompareElement(myObjectDescriptionProvider.GetSingular(element.SourceElement ?? element.TargetElement),
        element.ElementClass.ClassName, 
        new RdSchemaCompareNodeNames(element.SourceValue, element.TargetValue), 
        id,
        SchemaDiffInclusionStateTranslator.ToRd(element.UpdateType),
        excludable: element.IsExcludable(),
        refactored: element.Refactored, 
        changingExpression: element.IsComposing(), 
        notSupported: !element.IsNotSupportedWithNoDifferences(),
        equal: element.IsEqual(), 
        visible: element.Visible,
        inclusionState: SchemaDiffInclusionStateTranslator.ToRd(inclusionState),
        children: element.GetChildren() != null && element.GetChildren().Count > 0);
    }
  }
}
