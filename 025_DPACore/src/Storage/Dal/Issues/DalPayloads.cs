using System;
using DPA.Core.Model.Id;

namespace DPA.Core.Storage.Dal.Issues
{
  // What each kind of issue and occurrence records, as the protocol hands it to the IDE: strings
  // by their ids.

  public sealed record AllocationDalIssuePayload(StringId AllocatedTypeName);

  public sealed record AllocationDalOccurrencePayload(long TotalAmount);

  public sealed record SqlCommandTextDalIssuePayload(StringId CommandText);

  public sealed record TotalCountDalOccurrencePayload(long TotalCount);

  public sealed record SqlRecordCountDalOccurrencePayload(long MaxRecordCount, long TotalRecordCount, long CommandsCount,
    long CommandsCountOverThreshold, long ActualThreshold);

  public sealed record SqlConnectionStringDalIssuePayload(StringId ConnectionString);

  public sealed record DurationDalOccurrencePayload(TimeSpan MaxDuration, TimeSpan TotalDuration, long Count);

  public sealed record AspDalIssuePayload(StringId Name);
}
