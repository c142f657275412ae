// Stand-in for the vendor platform's SolutionConfigurationAndPlatform: a configuration and platform
// of the solution, as its solution file names them ("Debug|Any CPU").
using System;

namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public sealed class SolutionConfigurationAndPlatform : ISolutionConfigurationAndPlatform, IEquatable<SolutionConfigurationAndPlatform>
  {
    public SolutionConfigurationAndPlatform(string configuration, string platform)
    {
      Configuration = configuration;
      Platform = platform;
    }

    public string Configuration { get; }
    public string Platform { get; }

    /// <summary>Reads "Configuration|Platform"; null for anything else.</summary>
    public static SolutionConfigurationAndPlatform TryParse(string text)
    {
      var bar = text?.IndexOf('|') ?? -1;
      return bar <= 0 ? null : new SolutionConfigurationAndPlatform(text.Substring(0, bar).Trim(), text.Substring(bar + 1).Trim());
    }

    public bool Equals(SolutionConfigurationAndPlatform other) =>
      other != null && string.Equals(Configuration, other.Configuration, StringComparison.OrdinalIgnoreCase) && string.Equals(Platform, other.Platform, StringComparison.OrdinalIgnoreCase);
    public override bool Equals(object obj) => Equals(obj as SolutionConfigurationAndPlatform);
    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Configuration + "|" + Platform);
    public string Uid => Configuration + "|" + Platform;
    public override string ToString() => Uid;
  }
}
