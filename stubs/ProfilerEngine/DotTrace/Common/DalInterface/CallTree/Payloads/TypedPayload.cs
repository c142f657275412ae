// Stand-in for the profiling engine's TypedPayload: a payload of a call tree's node with its kind.
namespace JetBrains.DotTrace.Common.DalInterface.CallTree.Payloads
{
  public sealed class TypedPayload<TPayload>
  {
  }
}
