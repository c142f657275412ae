using JetBrains.Metadata.Debug;

namespace Mono.Debugging.Client.CallStacks
{
  public static class StackFrameOriginEx
  {
    /// <summary>
    /// Where a frame's code comes from, as its document tells: a decompiled document is not the
    /// user's source; a pdb's document does not tell (the frame's code decides).
    /// </summary>
    public static StackFrameOrigin ToFrameOrigin(this DebugDataOrigin origin) =>
      origin == DebugDataOrigin.Decompiled ? StackFrameOrigin.FromSymbolFile : StackFrameOrigin.Unknown;

    /// <summary>Where a frame's code comes from, as the external code rules tell: the user's code, or code that only symbols show.</summary>
    public static StackFrameOrigin ToFrameOrigin(this ExternalCodeInfo info) => info switch
    {
      ExternalCodeInfo.UserCode => StackFrameOrigin.User,
      ExternalCodeInfo.ExternalCode => StackFrameOrigin.FromSymbolFile,
      _ => StackFrameOrigin.Unknown
    };
  }
}
