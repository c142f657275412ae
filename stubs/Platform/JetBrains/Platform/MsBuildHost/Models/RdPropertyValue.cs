// Stand-in for the vendor platform's RdPropertyValue of its MSBuild host: a property's value as
// written and as evaluated, and whether it can be changed (a property the project file does not write
// is the SDK's, and read-only).
namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class RdPropertyValue
  {
    public RdPropertyValue(string unevaluatedValue, string evaluatedValue, bool isReadonly)
    {
      UnevaluatedValue = unevaluatedValue;
      EvaluatedValue = evaluatedValue;
      IsReadonly = isReadonly;
    }

    public string UnevaluatedValue { get; }
    public string EvaluatedValue { get; }
    public bool IsReadonly { get; }
  }
}
