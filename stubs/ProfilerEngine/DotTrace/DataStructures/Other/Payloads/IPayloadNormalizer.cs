// Stand-in for the profiling engine's IPayloadNormalizer: how a call tree's payloads are scaled for
// presentation.
namespace JetBrains.DotTrace.DataStructures.Other.Payloads
{
  public interface IPayloadNormalizer<TPayload>
  {
  }
}
