// Stand-in for the vendor platform's ICandidate: one signature that an invocation may call.
namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public interface ICandidate
  {
    bool IsObsolete { get; }
    bool IsFilteredOut { get; }

    /// <summary>The parameters' presentations, and the index of the first named argument (-1 for none).</summary>
    void GetParametersInfo(out string[] parameters, out int relativeNamedArgIndex);
  }
}
