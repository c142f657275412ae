namespace Mono.Debugging.Client.CallStacks
{
  /// <summary>Extra information a runtime attaches to a frame, such as a marker for an external code boundary.</summary>
  public interface IStackFrameExtension
  {
  }
}
