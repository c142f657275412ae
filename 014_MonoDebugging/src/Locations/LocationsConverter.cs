/*
 * Converts line and column numbers between debugger and IDE numbering, subtracting or adding one
 * when the matching static flag says the IDE counts from zero. The flags are shared mutable state
 * that every call reads.
 */
using System.Runtime.CompilerServices;

namespace Mono.Debugging.Locations
{
  public static class LocationsConverter
  {
    public static bool IdeLinesStartWithZero { get; set; } = true;
    public static bool IdeColumnsStartWithZero { get; set; } = true;

    public static int ToIdeLine(int line) => IdeLinesStartWithZero ? line - 1 : line;

    /// <summary>
    /// A missing line maps to the IDE's first line: 0 when zero-based, otherwise 1.
    /// </summary>
    public static int ToIdeLine(int? line) => line.HasValue ? ToIdeLine(line.Value) : (IdeLinesStartWithZero ? 0 : 1);

    public static int ToDebuggerLine(int line) => IdeLinesStartWithZero ? line + 1 : line;

    public static int ToIdeColumn(int column) => IdeColumnsStartWithZero ? column - 1 : column;

    public static int ToIdeColumn(int? column) => column.HasValue ? ToIdeColumn(column.Value) : (IdeColumnsStartWithZero ? 0 : 1);

    public static int ToDebuggerColumn(int column) => IdeColumnsStartWithZero ? column + 1 : column;

    /// <summary>
    /// A missing column maps to debugger column 1 whatever the flag says, unlike the IDE-side
    /// overloads.
    /// </summary>
    public static int ToDebuggerColumn(int? column) => column.HasValue ? ToDebuggerColumn(column.Value) : 1;
 }
}
