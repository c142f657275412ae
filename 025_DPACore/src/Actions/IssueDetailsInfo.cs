using System.Collections.Generic;
using JetBrains.Rider.Model;

namespace DPA.Core.Actions
{
  /// <summary>The text of an issue's details, with the ranges of it to highlight.</summary>
  public sealed record IssueDetailsInfo(string CustomInfo, List<IssueInfoHiglighting> Highlightings);
}
