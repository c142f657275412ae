/*
 * Extension methods on ILog that trace why a model element was skipped during update processing,
 * trace what change an element produced, and log processing failures as errors. Two private
 * GetMessageForResult overloads, one for each rejection enum, turn a reason into a composite
 * format template. The element, and for parent rejections the parent too, fill the template's
 * placeholders. Every method except LogProcessingStatus returns before doing any work when trace
 * logging is off.
 */
using System;
using JetBrains.Diagnostics;
using Microsoft.Data.Tools.Schema.SchemaModel;
using ElementNameStyle = Microsoft.Data.Tools.Schema.ElementNameStyle;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils
{
  internal static class LoggerExt
  {
    public static void LogElementRejected(this ILog log, IModelElement modelElement, ElementRejectedReason rejectedReason)
    {
      // Checking IsTraceEnabled first skips both the template lookup and the formatting, so a
      // reason without a template throws only when tracing is on.
      if (!log.IsTraceEnabled())
        return;

      var message = GetMessageForResult(rejectedReason);
      log.TraceFormat(message, modelElement);
    }

    public static void LogElementRejectedByParent(this ILog log, IModelElement parent, IModelElement child, ElementRejectedByParentReason rejectedReason)
    {
      if (!log.IsTraceEnabled())
        return;
      
      var message = GetMessageForResult(rejectedReason);
      // The child fills {0} and the parent fills {1} in every parent-rejection template, so
      // swapping these arguments would swap the names in the text.
      log.TraceFormat(message, child, parent);
    }

    public static void LogProcessingStatus(this ILog log, IModelElement modelElement, Exception exception)
    {
      // Logs at error level with no enabled check, putting the element's ToString into the message
      // and passing the exception along.
      log.Error($"Error during element = {modelElement} processing", exception);
    }

    public static void LogProjectChange(this ILog log, IModelElement modelElement, IProjectChange projectChange)
    {
      if (!log.IsTraceEnabled())
        return;

      // Uses the fully qualified display name rather than ToString, and calls Describe on the
      // change only when tracing is on.
      log.Trace($"Element = {modelElement.GetDisplayName(ElementNameStyle.FullyQualifiedName)} has change = {projectChange.Describe()}");
    }

    #region private

    private static string GetMessageForResult(ElementRejectedReason rejectedReason)
    {
      // Each case returns a template with a single {0} placeholder for the element. Any value
      // without a case ends in ArgumentOutOfRangeException.
      switch (rejectedReason)
      {
        case ElementRejectedReason.NoOwner:
          return "Element = {0} has no owner";
        case ElementRejectedReason.NotScriptable:
          return "Element = {0} is not scriptable";
        case ElementRejectedReason.BuiltIn:
          return "Element = {0} is built-in";
        case ElementRejectedReason.Composing:
          return "Element = {0} is a composing child";
        case ElementRejectedReason.ParentDecorator:
          return "Element = {0}'s parent is a decorator";
        case ElementRejectedReason.Encrypted:
          return "Element = {0} is encrypted";
        case ElementRejectedReason.External:
          return "Element = {0} is external";
        case ElementRejectedReason.WillBeInlined:
          return "Element = {0} will be inlined";
        case ElementRejectedReason.NotSuitable:
          return "Element = {0} is not suitable";
        case ElementRejectedReason.CounterpartNotFound:
          return "Element's = {0} counterpart was not found in target";
        case ElementRejectedReason.Error:
          return "Element's = {0} was rejected due to error";
        case ElementRejectedReason.AlreadyProcessed:
          return "Element = {0} has been already processed";
        case ElementRejectedReason.IsFileTableSystemConstraint:
          return "Element = {0} is a system constraint of a file table";
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    private static string GetMessageForResult(ElementRejectedByParentReason rejectedReason)
    {
      // Only these four reasons have templates, each with {0} for the child and {1} for the
      // parent. Any other value throws ArgumentOutOfRangeException.
      switch (rejectedReason)
      {
        case ElementRejectedByParentReason.ParentNotScriptable:
          return @"Element = {0} was rejected by it's parent = {1} because parent is not scriptable";
        case ElementRejectedByParentReason.ParentBuiltIn:
          return @"Element = {0} was rejected by it's parent = {1} because parent is built in";
        case ElementRejectedByParentReason.ParentExternal:
          return @"Element = {0} was rejected by it's parent = {1} because parent is external";
        case ElementRejectedByParentReason.NotSuitable:
          return @"Element = {0} was rejected by it's parent = {1} because does not accept this element in it's file";
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    #endregion
  }
}
