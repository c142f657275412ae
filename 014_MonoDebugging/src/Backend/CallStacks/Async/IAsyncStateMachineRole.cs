namespace Mono.Debugging.Backend.CallStacks.Async
{
  /// <summary>The state machine of an async method, as a logical frame holds it.</summary>
  public interface IAsyncStateMachineRole
  {
    /// <summary>An id of the state machine object that stays the same while it lives.</summary>
    long Id { get; }
  }
}
