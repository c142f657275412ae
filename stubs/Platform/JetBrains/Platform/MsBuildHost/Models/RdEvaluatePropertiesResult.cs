// Stand-in for the vendor platform's RdEvaluatePropertiesResult of its MSBuild host: the evaluated
// values of the properties asked for, by the project file that was asked.
using System.Collections.Generic;

namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class RdEvaluatePropertiesResult
  {
    public RdEvaluatePropertiesResult(IReadOnlyDictionary<string, IReadOnlyDictionary<string, string>> properties)
    {
      Properties = properties;
    }

    public IReadOnlyDictionary<string, IReadOnlyDictionary<string, string>> Properties { get; }
  }
}
