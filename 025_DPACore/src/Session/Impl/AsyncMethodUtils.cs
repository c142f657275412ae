/*
 * Splits the type name of a compiler-generated async state machine's MoveNext method into the
 * declaring type and the async method name, so a frame can be shown under the method that was
 * written.
 */
using System.Text.RegularExpressions;

namespace DPA.Core.Session.Impl
{
  public static class AsyncMethodUtils
  {
    /// <summary>
    /// For example, "NS.Type+&lt;Foo&gt;d__3" gives group 1 "NS.Type" and group 2 "Foo"; a name
    /// without the "+&lt;...&gt;d__N" suffix does not match.
    /// </summary>
    private static readonly Regex ourAsyncStateMachineNameRegex =
      new Regex(@"^(.*)\+<([^<]+)>d__[0-9]+$", RegexOptions.Compiled);

    public static bool TryGetAsyncMethodName(string name, string namespaceAndType, out string outName, out string outNamespaceAndType)
    {
      outName = null;
      outNamespaceAndType = null;

      if (name != "MoveNext")
        return false;

      var matches = ourAsyncStateMachineNameRegex.Matches(namespaceAndType);
      if (matches.Count == 0)
        return false;

      outNamespaceAndType = matches[0].Groups[1].Value;
      outName = matches[0].Groups[2].Value;
      return true;
    }
  }
}
