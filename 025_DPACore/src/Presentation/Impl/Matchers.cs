using System;
using DPA.Core.Model;
using DPA.Core.Model.Id;

namespace DPA.Core.Presentation.Impl
{
  /// <summary>The filters of the issue grid: by issue type, and by the sequence point the issues run through; null where none is set.</summary>
  public sealed record Matchers(Func<IssueType, bool> IssueTypeMatcher, Func<SequencePointId, bool> SequencePointMatcher);
}
