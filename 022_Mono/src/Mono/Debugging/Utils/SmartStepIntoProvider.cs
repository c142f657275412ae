using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Client;

namespace Mono.Debugging.Utils
{
  public static class SmartStepIntoProvider
  {
    /// <summary>
    /// Matches the calls of a line's IL, in order, with the calls the host finds in its source, in
    /// order: a call takes the text of the next call site that names its method (a property's
    /// accessor names the property); a call no site names is one the source does not show, and is
    /// hidden. Without the host's call sites, the calls stay as they are.
    /// </summary>
    public static void CustomizeSmartStepIntoElements([NotNull] IReadOnlyList<SmartStepIntoElement> elements,
      [CanBeNull] IReadOnlyList<ExpressionCallSite> expressions)
    {
      if (expressions == null)
        return;
      var next = 0;
      foreach (var element in elements)
      {
        var name = SourceName(element.MethodName);
        var index = next;
        while (index < expressions.Count && expressions[index].MethodName != name)
          index++;
        if (index == expressions.Count)
        {
          element.IsHidden = true;
          continue;
        }

        element.ExpressionText = expressions[index].Text;
        next = index + 1;
      }
    }

    [NotNull]
    private static string SourceName([NotNull] string methodName) =>
      methodName.StartsWith("get_") || methodName.StartsWith("set_") ? methodName.Substring(4) : methodName;
  }
}
