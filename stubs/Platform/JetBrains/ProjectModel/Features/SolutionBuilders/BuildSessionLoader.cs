// Stand-in for the vendor platform's loader of a build session's events: reads an event back from
// the events storage of its build (a line "kind<TAB>message"; a compiler's message names its file,
// line and column as "file(line,column): ...").
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using JetBrains.Platform.BuildEvents;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class BuildSessionLoader
  {
    private static readonly Regex ourLocation = new Regex(@"^\s*(?<file>[^()]+?)\((?<line>\d+),(?<column>\d+)\)\s*:");
    private readonly string myStoragePath;

    public BuildSessionLoader(string storagePath) { myStoragePath = storagePath; }

    public LoadedBuildEvent LoadEvent(long offset)
    {
      using var storage = new FileStream(myStoragePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
      storage.Position = offset;
      using var reader = new StreamReader(storage, Encoding.UTF8);
      var line = reader.ReadLine() ?? throw new InvalidDataException($"No build event at {offset}");
      var tab = line.IndexOf('\t');
      var kind = Enum.Parse<OutputKind>(line.Substring(0, tab));
      var message = line.Substring(tab + 1);
      var location = ourLocation.Match(message);
      return new LoadedBuildEvent(kind == OutputKind.Error ? BuildEventKind.Error : kind == OutputKind.Warning ? BuildEventKind.Warning : BuildEventKind.Info,
        message, location.Success ? location.Groups["file"].Value : null,
        location.Success ? int.Parse(location.Groups["line"].Value) : null,
        location.Success ? int.Parse(location.Groups["column"].Value) : null);
    }
  }
}
