// Stand-in for the vendor platform's NameParser: splits a name into the prefix and suffix of its rule and the humps between.
using System;
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Naming.Settings;

namespace JetBrains.MelbeTra.Psi.Naming.Elements
{
  public class NameParser
  {
    public Name Parse(string name, NamingRule rule, INamingPolicyProvider provider)
    {
      var prefix = rule.Prefix.Length > 0 && name.StartsWith(rule.Prefix, StringComparison.Ordinal) ? rule.Prefix : "";
      var rest = name.Substring(prefix.Length);
      var suffix = rule.Suffix.Length > 0 && rest.EndsWith(rule.Suffix, StringComparison.Ordinal) ? rule.Suffix : "";
      rest = rest.Substring(0, rest.Length - suffix.Length);
      var inner = new List<NameElement>();
      var start = 0;
      for (var i = 1; i <= rest.Length; i++)
      {
        if (i == rest.Length || (char.IsUpper(rest[i]) && !char.IsUpper(rest[i - 1])))
        {
          if (i > start) inner.Add(new NameElement(rest.Substring(start, i - start)));
          start = i;
        }
      }
      return new Name(new NameElement(prefix), inner, new NameElement(suffix));
    }
  }
}
