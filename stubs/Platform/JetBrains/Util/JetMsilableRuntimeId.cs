// Stand-in for the vendor platform's JetMsilableRuntimeId: a runtime, or none for code that runs on
// any (MSIL).

namespace JetBrains.Util
{
  public sealed class JetMsilableRuntimeId
  {
    public JetMsilableRuntimeId(JetRuntimeId runtimeId) => RuntimeId = runtimeId;

    /// <summary>Null for MSIL.</summary>
    public JetRuntimeId RuntimeId { get; }

    public override string ToString() => RuntimeId?.ToString() ?? "msil";
  }
}
