namespace Mono.Debugging.Client.CallStacks
{
  /// <summary>Where the code of a frame comes from.</summary>
  public enum StackFrameOrigin
  {
    Unknown,
    User,
    FromSymbolFile,
    Native
  }
}
