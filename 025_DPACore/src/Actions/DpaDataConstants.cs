/*
 * Declares the typed keys under which an issue list hands its row state and callbacks to actions.
 * Each key pairs the value type a consumer reads with a name that starts with DPA.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DPA.Core.Model.Id;
using DPA.Core.Presentation.Impl;
using JetBrains.Application.DataContext;

namespace DPA.Core.Actions
{
  /// <summary>What an issue list puts into the data context of the actions run on its rows.</summary>
  public static class DpaDataConstants
  {
    public static readonly DataConstant<ModifiedRangeStorage> ModifiedRangeStorage = new DataConstant<ModifiedRangeStorage>("DPA.ModifiedRangeStorage");
    public static readonly DataConstant<Action> RequestFocusInSearch = new DataConstant<Action>("DPA.RequestFocusInSearch");
    /// <summary>
    /// The callback gets the issue's id and returns a task, so an action can await the marking
    /// before it goes on.
    /// </summary>
    public static readonly DataConstant<Func<IssueId, Task>> MarkAsFixed = new DataConstant<Func<IssueId, Task>>("DPA.MarkAsFixed");
    /// <summary>
    /// Rows reach actions in two shapes, as a sequence of nodes or as one node, and each shape has
    /// its own key.
    /// </summary>
    public static readonly DataConstant<IEnumerable<IssueNode>> MultipleIssueNodes = new DataConstant<IEnumerable<IssueNode>>("DPA.MultipleIssueNodes");
    public static readonly DataConstant<IssueNode> SingleIssueNode = new DataConstant<IssueNode>("DPA.SingleIssueNode");
  }
}
