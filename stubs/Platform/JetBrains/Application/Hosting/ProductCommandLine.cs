// Stand-in for the vendor platform's product command line: parses `/Key`, `/Key=Value`,
// `--Key` and `--Key=Value` arguments; other arguments are kept as they are.
using System;
using System.Collections.Generic;

namespace JetBrains.Application.Hosting
{
  public sealed class ProductCommandLine : IProductCommandLine
  {
    private readonly Dictionary<string, string> myKeys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public ProductCommandLine(IEnumerable<string> args)
    {
      foreach (var arg in args)
      {
        var key = arg.StartsWith("--") ? arg.Substring(2) : arg.StartsWith("/") ? arg.Substring(1) : null;
        if (string.IsNullOrEmpty(key))
        {
          Arguments.Add(arg);
          continue;
        }
        var equals = key.IndexOf('=');
        if (equals < 0) myKeys[key] = "";
        else myKeys[key.Substring(0, equals)] = key.Substring(equals + 1);
      }
    }

    public List<string> Arguments { get; } = new List<string>();
    public bool IsKeyDefined(string key) => myKeys.ContainsKey(key);
    public string GetValue(string key) => myKeys.TryGetValue(key, out var value) ? value : null;
  }
}
