/*
 * Bundles two callbacks, one to exclude an issue by its IssueId and one to include it again.
 */
using System;
using DPA.Core.Model.Id;

namespace DPA.Core.Actions
{
  public class ExcludeActions
  {
    public ExcludeActions(Action<IssueId> excludeAction, Action<IssueId> includeAction)
    {
      ExcludeAction = excludeAction;
      IncludeAction = includeAction;
    }
  
    public Action<IssueId> ExcludeAction { get; }
    public Action<IssueId> IncludeAction { get; }
  }
}
