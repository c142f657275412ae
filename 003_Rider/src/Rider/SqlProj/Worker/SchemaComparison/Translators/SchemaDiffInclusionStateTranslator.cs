/*
 * Converts schema-compare enums and scripts between the DacFx types and the Rd protocol types.
 * Inclusion states and update types go through explicit switches that throw
 * ArgumentOutOfRangeException on unknown values. Group-by settings and progress codes are cast
 * through int, so they depend on both enums using the same numeric values.
 */
using System;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema.Sql.Compare.Schema;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;

namespace Rider.SqlProj.Worker.SchemaComparison.Translators
{
  public static class SchemaDiffInclusionStateTranslator
  {
    /// <summary>
    /// PartiallyIncluded and IncludedByDependencyNoChildren collapse into None, so the front end
    /// sees only three explicit states besides None.
    /// </summary>
    public static RdSchemaCompareDiffInclusionState ToRd(this SchemaDiffInclusionState inclusionState)
    {
      switch (inclusionState)
      {
        case SchemaDiffInclusionState.Included:
          return RdSchemaCompareDiffInclusionState.ExplicitInclude;
        case SchemaDiffInclusionState.Excluded:
          return RdSchemaCompareDiffInclusionState.ExplicitExclude;
        case SchemaDiffInclusionState.IncludedByDependency:
          return RdSchemaCompareDiffInclusionState.ImplicitInclude;
        case SchemaDiffInclusionState.None:
        case SchemaDiffInclusionState.PartiallyIncluded:
        case SchemaDiffInclusionState.IncludedByDependencyNoChildren:
          return RdSchemaCompareDiffInclusionState.None;
        default:
          throw new ArgumentOutOfRangeException(nameof(inclusionState), inclusionState, null);
      }
    }

    public static RdSchemaCompareUpdateType ToRd(this SchemaUpdateType schemaUpdateType)
    {
      switch (schemaUpdateType)
      {
        // NotSpecified is the one update type whose Rd name differs: it becomes notChanged.
        case SchemaUpdateType.NotSpecified:
          return RdSchemaCompareUpdateType.notChanged;
        case SchemaUpdateType.Delete:
          return RdSchemaCompareUpdateType.Delete;
        case SchemaUpdateType.Change:
          return RdSchemaCompareUpdateType.Change;
        case SchemaUpdateType.Add:
          return RdSchemaCompareUpdateType.Add;
        case SchemaUpdateType.NoAction:
          return RdSchemaCompareUpdateType.NoAction;
        default:
          throw new ArgumentOutOfRangeException(nameof(schemaUpdateType), schemaUpdateType, null);
      }
    }

    public static RdSchemaCompareGroupBySetting ToRd(this SchemaCompareGroupBySetting groupBySetting)
    {
      // There is no range check, so any value is carried across as its number and the two enums
      // must stay numerically aligned. For example, the member numbered 2 on one side becomes the
      // member numbered 2 on the other.
      return (RdSchemaCompareGroupBySetting) (int) groupBySetting;
    }

    public static SchemaCompareGroupBySetting FromRd(this RdSchemaCompareGroupBySetting groupBySetting)
    {
      // The inverse cast of ToRd, so a round trip returns the original setting.
      return (SchemaCompareGroupBySetting) (int) groupBySetting;
    }

    public static RdProgressCode ToRd(this ProgressCode progressCode)
    {
      return (RdProgressCode)(int)progressCode;
    }

    public static RdSchemaCompareNodeDefinitionScripts ToRd(this ObjectCreationScripts objectCreationScripts)
    {
      // The source and target creation scripts are copied in that order.
      return new RdSchemaCompareNodeDefinitionScripts(objectCreationScripts.SourceScript, objectCreationScripts.TargetScript);
    }
  }
}
