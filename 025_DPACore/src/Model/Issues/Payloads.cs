namespace DPA.Core.Model.Issues
{
  /// <summary>What an allocation issue records: the type it allocates.</summary>
  public sealed record AllocationIssuePayload(string AllocatedTypeName);

  /// <summary>What an allocation occurrence records: the bytes allocated.</summary>
  public sealed record AllocationOccurrencePayload(long TotalAmount);

  /// <summary>What a SQL issue records: the text of the command.</summary>
  public sealed record SqlCommandTextIssuePayload(string CommandText);

  /// <summary>What a counting occurrence records: how many times it happened.</summary>
  public sealed record TotalCountOccurrencePayload(long TotalCount);

  /// <summary>
  /// What a record-count occurrence records: the most records one command read, all records read,
  /// the commands run, those over the threshold, and the threshold in force.
  /// </summary>
  public sealed record SqlRecordCountOccurrencePayload(long MaxRecordCount, long TotalRecordCount, long CommandsCount,
    long CommandsCountOverThreshold, long ActualThreshold);
}
