namespace Mono.Debugging.Win32.Frames
{
  /// <summary>A frame of native code.</summary>
  public interface ICorNativeFrame : ICorFrame
  {
    /// <summary>The offset of the frame's instruction in its native code.</summary>
    uint GetIP();
  }
}
