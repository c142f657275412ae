// Stand-in for the vendor platform's PathUniqueficatorUtil: the texts that tell paths apart in a
// list: each path's text, with a number added where several paths would read the same.
using System;
using System.Collections.Generic;

namespace JetBrains.Util
{
  public static class PathUniqueficatorUtil
  {
    /// <summary>The text of each path of the groups (a path with its text), each text unique among them.</summary>
    public static Dictionary<VirtualFileSystemPath, string> FixPaths(Dictionary<string, List<Pair<VirtualFileSystemPath, string>>> groups,
      Func<string, string> groupPrefix, bool withGroupPrefix)
    {
      var result = new Dictionary<VirtualFileSystemPath, string>();
      var seen = new Dictionary<string, int>();
      foreach (var group in groups)
      foreach (var pair in group.Value)
      {
        var text = (withGroupPrefix ? groupPrefix(group.Key) : "") + pair.Second;
        seen[text] = seen.TryGetValue(text, out var count) ? count + 1 : 1;
        result[pair.First] = seen[text] == 1 ? text : $"{text} ({seen[text]})";
      }
      return result;
    }
  }
}
