// A small task class of the kind that the task proxy (part 004) runs: it does its work in its
// constructor, counts the lines of each file handed in as a "File" parameter, logs through the
// proxy's log writers (an empty file as a warning in the canonical error format) and returns one
// item per file with its line count.
using System;
using System.Collections.Generic;
using System.IO;

namespace TaskProxyExample
{
  public class LineCounter
  {
    public LineCounter(Dictionary<string, string>[] parameters, List<Dictionary<string, string>> returns, IDictionary<string, Action<string>> log)
    {
      foreach (var parameter in parameters)
      {
        if (!parameter.TryGetValue("ParameterName", out var name) || name != "File") continue;
        var path = Uri.UnescapeDataString(parameter["FullPath"]);
        var lines = File.ReadAllLines(path).Length;
        log["N"]($"Counted {lines} lines in {path}");
        if (lines == 0) log["W"]($"{path}(1,1): warning LC0001: the file is empty");
        returns.Add(new Dictionary<string, string> { ["Identity"] = Path.GetFileName(path), ["Lines"] = lines.ToString() });
      }
    }
  }
}
