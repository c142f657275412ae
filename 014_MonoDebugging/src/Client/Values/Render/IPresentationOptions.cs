/*
 * Extends fetch and type formatting options with display switches for strings, member kinds,
 * compiler-generated members, debugger type proxies and DebuggerBrowsable values.
 */
using Mono.Debugging.MetadataLite.API.Formatting;

namespace Mono.Debugging.Client.Values.Render
{
  /// <summary>How values and their children are shown.</summary>
  public interface IPresentationOptions : IValueFetchOptions, ITypeFormattingOptions
  {
    bool EllipsizeStrings { get; }
    bool StaticMembers { get; }
    bool NonPublicMembers { get; }
    bool GroupPrivateMembers { get; }
    bool ShowCompilerGeneratedMembers { get; }
    bool EvaluateDebuggerTypeProxy { get; }
    bool RawNodeForDebuggerBrowsableValues { get; }
  }
}
