/*
 * Converts schema-compare progress events to Rd events. A preview-completed event also carries its
 * update preview report, while every other event is reduced to its progress code.
 */
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;

namespace Rider.SqlProj.Worker.SchemaComparison.Translators
{
  public static class ProgressEventsTranslator
  {
    public static RdProgressEvent ToRdProgressEvent(this ProgressEventArgs progressInfo)
    {
      switch (progressInfo)
      {
        case PreviewCompletedProgressEventArgs result:
          return new RdPreviewCompletedEvent(result.UpdatePreviewReport, result.ProgressCode.ToRd());
        default:
          return new RdProgressEventBasic(progressInfo.ProgressCode.ToRd());
      }
    }
  }
}
