/*
 * Turns SchemaCompareOperationResult values into the Rd result message for each operation. The
 * fuller overloads check success first, then cancellation, and treat everything else as failure.
 * The simpler ones map only IsSuccess to Success or Failure, so a cancelled operation is reported
 * there as Failure.
 */
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;
using Rider.SqlProj.Worker.SchemaComparison.Service;

namespace Rider.SqlProj.Worker.SchemaComparison.Translators
{
  internal static class ResultsTranslator
  {
    public static RdSchemaCompareDeployScriptGenerationResult ToRdResult(this SchemaCompareOperationResult<GenerateScriptEventArgs> result,
      SchemaCompareDataModel schemaCompareDataModel, ScriptsGeneration.ScriptTransformationResult? scriptTransformationResult)
    {
      // Success needs the operation to succeed and the script transformation both to exist and to
      // succeed. For example, a successful generation whose transformation failed falls through to
      // the checks below and, unless it was cancelled, is reported as a failure.
      if (result.IsSuccess && scriptTransformationResult != null && scriptTransformationResult.Value.IsSuccess)
      {
        // The path comes from the transformation result, not from the operation's event arguments.
        return new RdSchemaCompareDeployScriptGenerationSuccess(scriptTransformationResult.Value.PathToModifiedScript);
      }

      if (result.IsCancelled)
      {
        return new RdSchemaCompareDeployScriptGenerationCancelled();
      }

      return new RdSchemaCompareDeployScriptGenerationFailure();
    }

    public static RdUpdateTargetResult ToRdResult(this SchemaCompareOperationResult<UpdateTargetEventArgs> result,
      SchemaCompareDataModel schemaCompareDataModel)
    {
      if (result.IsSuccess)
      {
        return new RdUpdateTargetResult(RdSchemaCompareOperationStatus.Success);
      }

      // Same order as the other overloads with the cancel test inverted: not cancelled means
      // failure, otherwise the result is cancelled.
      if (!result.IsCancelled)
      {
        return new RdUpdateTargetResult(RdSchemaCompareOperationStatus.Failure);
      }

      return new RdUpdateTargetResult(RdSchemaCompareOperationStatus.Cancelled);
    }

    public static RdComparisonResult ToRdResult(this SchemaCompareOperationResult<OperationEventArgs> result,
      SchemaCompareDataModel schemaCompareDataModel)
    {
      if (result.IsSuccess)
      {
        // A successful comparison also reports whether the data model found any differences.
        return new RdComparisonSuccess(schemaCompareDataModel.HasDifferences());
      }

      if (result.IsCancelled)
      {
        return new RdComparisonCancelled();
      }

      return new RdComparisonFailure();
    }

    public static RdToggleVisibilityResult ToRdVisibilityResult(this SchemaCompareOperationResult<OperationEventArgs> result)
    {
      // Always reports Success, whatever the result holds.
      return new RdToggleVisibilityResult(RdSchemaCompareOperationStatus.Success);
    }

    public static RdGroupByResult ToRdGroupingResult(this SchemaCompareOperationResult<OperationEventArgs> result)
    {
      // Only IsSuccess is consulted, so a cancelled grouping comes out as Failure.
      return new RdGroupByResult(result.IsSuccess ? RdSchemaCompareOperationStatus.Success : RdSchemaCompareOperationStatus.Failure);
    }

    public static RdToggleInclusionStateResult ToRdInclusionResult(this SchemaCompareOperationResult<InclusionChangeEventArgs> result)
    {
      return new RdToggleInclusionStateResult(result.IsSuccess ? RdSchemaCompareOperationStatus.Success : RdSchemaCompareOperationStatus.Failure);
    }

    public static RdSetParticipantResult ToRdSetParticipantResult(this SchemaCompareOperationResult<OperationEventArgs> result)
    {
      return new RdSetParticipantResult(result.IsSuccess ? RdSchemaCompareOperationStatus.Success : RdSchemaCompareOperationStatus.Failure);
    }

    public static RdSwitchResult ToRdSwitchResult(this SchemaCompareOperationResult<OperationEventArgs> result)
    {
      return new RdSwitchResult(result.IsSuccess ? RdSchemaCompareOperationStatus.Success : RdSchemaCompareOperationStatus.Failure);
    }
  }
}
