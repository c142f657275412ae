/*
 * Copies which schema-compare actions the compare data model currently allows onto an Rd session
 * as a single flags value. SyncModels is the public entry point and delegates to SyncStatuses,
 * which asks the model each Can* question and writes the combined result with one Set on the
 * session's ActionStatuses.
 */
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;

namespace Rider.SqlProj.Worker.Extensions
{
  static class RdExt
  {
    public static void SyncModels(this RdSchemaCompareSession schemaCompareSession, SchemaCompareDataModel dataModel)
    {
      schemaCompareSession.SyncStatuses(dataModel);
    }

    private static void SyncStatuses(this RdSchemaCompareSession schemaCompareSession,
      SchemaCompareDataModel dataModel)
    {
      // Starts empty and ORs in one flag per true check, and the literal 0 converts to the enum so
      // a false check adds nothing. For example, if only CanChangeSource and CanSwitch are true,
      // the value written is CanChangeSource | CanSwitch.
      var statuses = RdSchemaCompareActionStatusesFlags.None;
      statuses |= dataModel.CanChangeSource() ? RdSchemaCompareActionStatusesFlags.CanChangeSource : 0;
      statuses |= dataModel.CanChangeTarget() ? RdSchemaCompareActionStatusesFlags.CanChangeTarget : 0;
      statuses |= dataModel.CanSwitch() ? RdSchemaCompareActionStatusesFlags.CanSwitch : 0;
      statuses |= dataModel.CanExecuteCancel() ? RdSchemaCompareActionStatusesFlags.CanExecuteCancel : 0;
      statuses |= dataModel.CanExecuteCompare() ? RdSchemaCompareActionStatusesFlags.CanExecuteCompare : 0;
      statuses |= dataModel.CanExecuteGenerateScript() ? RdSchemaCompareActionStatusesFlags.CanExecuteGenerateScript : 0;
      statuses |= dataModel.CanExecuteUpdateTarget() ? RdSchemaCompareActionStatusesFlags.CanExecuteUpdateTarget : 0;
      statuses |= dataModel.CanChangeFilter() ? RdSchemaCompareActionStatusesFlags.CanChangeFilter : 0;
      statuses |= dataModel.CanChangeGrouping() ? RdSchemaCompareActionStatusesFlags.CanChangeGrouping : 0;
      statuses |= dataModel.CanChangeOptions() ? RdSchemaCompareActionStatusesFlags.CanChangeOptions : 0;
      statuses |= dataModel.CanChangeInclusion() ? RdSchemaCompareActionStatusesFlags.CanChangeInclusion : 0;

      schemaCompareSession.ActionStatuses.Set(statuses);
    }
  }
}
