// Stand-in for the MSBuild host's description of a project (its evaluated properties).
using System.Collections.Generic;

namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class RdProjectDescription
  {
    public RdProjectDescription(IReadOnlyDictionary<string, string> properties) { Properties = properties; }

    public IReadOnlyDictionary<string, string> Properties { get; }

    /// <summary>The property's evaluated value; empty where the project does not define it, as in MSBuild.</summary>
    public string GetPropertyValue(string name) => Properties.TryGetValue(name, out var value) ? value : "";
  }
}
