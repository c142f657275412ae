// Stand-in for the vendor platform's IdeaRegistry: the IDE's registry keys as the backend sees
// them. Their values reach the backend as environment variables of its process, named after the key.
using System;
using JetBrains.Application;

namespace JetBrains.RdBackend.Common.Features.Settings
{
  [ShellComponent]
  public class IdeaRegistry
  {
    public bool IsInitialized => true;

    public bool GetBoolean(string key) => GetBoolean(key, false);

    public bool GetBoolean(string key, bool defaultValue) =>
      bool.TryParse(Environment.GetEnvironmentVariable(key), out var value) ? value : defaultValue;

    /// <summary>The same; the registry here is initialized from the start, so the last flag (the default before initialization) changes nothing.</summary>
    public bool GetBoolean(string key, bool defaultValue, bool defaultIfNotInitialized) => GetBoolean(key, defaultValue);

    public int GetInt(string key, int defaultValue) =>
      int.TryParse(Environment.GetEnvironmentVariable(key), out var value) ? value : defaultValue;
  }
}
