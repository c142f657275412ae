using JetBrains.Util;

namespace JetBrains.Rider.Backend.Env.Protocol
{
  public static class ProtocolPathEx
  {
    /// <summary>The path written with the separators of the machine the solution is on (this one).</summary>
    public static string PathWithCurrentSolutionSeparators(this VirtualFileSystemPath path) =>
      FileSystemPathEx.NormalizeSeparators(path, FileSystemPathEx.SeparatorStyle.Platform);
  }
}
