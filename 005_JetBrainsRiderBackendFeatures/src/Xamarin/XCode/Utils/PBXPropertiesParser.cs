using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Utils
{
  /// <summary>
  /// Reads build settings from an Xcode project file (project.pbxproj): the first value of each
  /// name asked for, as `NAME = value;` writes it (quotes taken off).
  /// </summary>
  public static class PBXPropertiesParser
  {
    private static readonly Regex ourSetting = new Regex(@"^\s*(?<name>[A-Za-z_][A-Za-z0-9_]*)\s*=\s*(?<value>""(?:[^""\\]|\\.)*""|[^;]*?)\s*;\s*$");

    [NotNull]
    public static Dictionary<string, string> Parse([NotNull] VirtualFileSystemPath pbxProjectFile, [NotNull] IEnumerable<string> names)
    {
      var asked = names.ToHashSet();
      var result = new Dictionary<string, string>();
      foreach (var line in File.ReadLines(pbxProjectFile.FullPath))
      {
        var match = ourSetting.Match(line);
        if (!match.Success) continue;
        var name = match.Groups["name"].Value;
        if (!asked.Contains(name) || result.ContainsKey(name)) continue;
        var value = match.Groups["value"].Value;
        result[name] = value.Length > 1 && value[0] == '"' ? Regex.Unescape(value.Substring(1, value.Length - 2)) : value;
      }
      return result;
    }
  }
}
