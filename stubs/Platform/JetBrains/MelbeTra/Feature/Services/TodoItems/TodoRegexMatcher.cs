// Stand-in for the vendor platform's TodoRegexMatcher: a pattern of TODO items, by the GUID of its settings, as a regular expression.
using System;
using System.Text.RegularExpressions;

namespace JetBrains.MelbeTra.Feature.Services.TodoItems
{
  public class TodoRegexMatcher
  {
    public TodoRegexMatcher(Guid id, string name, string pattern, bool caseSensitive)
    {
      Id = id;
      Name = name;
      Regex = new Regex(pattern, caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
    }

    public Guid Id { get; }
    public string Name { get; }
    public Regex Regex { get; }
  }
}
