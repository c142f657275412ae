using JetBrains.Annotations;

namespace Debugger.Common.PathResolution
{
  /// <summary>A source file's path as the user gives it.</summary>
  public sealed class UserDebugPath : IUserDebugPath
  {
    public UserDebugPath([NotNull] string path) => Path = path;

    public string Path { get; }

    public override string ToString() => Path;
  }
}
