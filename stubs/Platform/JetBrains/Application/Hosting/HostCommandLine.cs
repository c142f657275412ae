// Stand-in for the vendor platform's HostCommandLine: parses `-Key`, `-Key=Value`, `--Key[=Value]`
// and `/Key[=Value]` arguments, keys looked up without regard to case; other arguments are
// ignored.
using System;
using System.Collections.Generic;

namespace JetBrains.Application.Hosting
{
  public sealed class HostCommandLine : IHostCommandLine
  {
    private readonly Dictionary<string, string> myKeys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public HostCommandLine(string startupDirectory, string[] args)
    {
      StartupDirectory = startupDirectory;
      foreach (var arg in args)
      {
        var key = arg.TrimStart('-', '/');
        if (key.Length == 0 || key.Length == arg.Length) continue;
        var equals = key.IndexOf('=');
        if (equals < 0) myKeys[key] = null;
        else myKeys[key.Substring(0, equals)] = key.Substring(equals + 1);
      }
    }

    public string StartupDirectory { get; }
    public bool IsKeyDefined(string key) => myKeys.ContainsKey(key);
    public string TryGetKeyValue(string key) => myKeys.TryGetValue(key, out var value) ? value : null;
  }
}
