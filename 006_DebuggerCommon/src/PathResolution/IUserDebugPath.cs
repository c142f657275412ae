namespace Debugger.Common.PathResolution
{
  /// <summary>A source file path as the user sees it (in the solution or on disk).</summary>
  public interface IUserDebugPath
  {
    string Path { get; }

    /// <summary>The path's file name.</summary>
    ShortName ShortName => ShortName.Create(Path);
  }
}
