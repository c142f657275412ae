/*
 * An immutable stack frame made of a managed method index and a native offset, shown in the
 * debugger as index:offset.
 */
using System.Diagnostics;

namespace DPA.Core.Model.Session;

[DebuggerDisplay("Method = {ManagedMethodIndex}:{NativeOffset}")]
public readonly record struct NativeRuntimeStackFrame(int ManagedMethodIndex, int NativeOffset);
