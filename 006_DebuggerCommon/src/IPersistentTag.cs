namespace Debugger.Common
{
  /// <summary>
  /// A key for a debugger object that stays the same across debugger stops and sessions, e.g. to
  /// remember what the user pinned.
  /// </summary>
  public interface IPersistentTag
  {
    string Text { get; }
  }
}
