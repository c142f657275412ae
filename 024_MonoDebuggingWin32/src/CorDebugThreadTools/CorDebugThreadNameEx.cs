/*
 * Reads a managed thread's name out of its Thread object through the debugger API. Every failed
 * step (HRESULT below zero, wrong value kind, missing field, empty name) yields the thread-id
 * label instead.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Access;

namespace Mono.Debugging.Win32.CorDebugThreadTools
{
  public static class CorDebugThreadNameEx
  {
    /// <summary>The name the debuggee gave its thread (the _name field of its Thread object), or "Thread id" when it has none.</summary>
    [NotNull]
    public static string GetFriendlyThreadName([NotNull] this ICorDebugThread thread, [NotNull] CorDebuggerSession session)
    {
      var fallback = $"Thread {thread.GetThreadId()}";
      if (thread.GetObject(out var threadObject) < 0)
        return fallback;
      // The thread object usually comes as a reference, and dereferencing reaches the object whose
      // fields are read. If dereferencing fails, the original value goes on and the object check
      // below returns the fallback.
      if (threadObject is ICorDebugReferenceValue reference && reference.Dereference(out var target) >= 0)
        threadObject = target;
      if (threadObject is not ICorDebugObjectValue objectValue || objectValue.GetClass(out var @class) < 0 ||
          @class.GetModule(out var module) < 0 || @class.GetToken(out var typeToken) < 0)
        return fallback;
      var typeInfo = session.AppDomainsManager.GetOrCreateModuleInfo(module).Metadata?.MetadataAssembly.GetTypeInfoFromToken(new MetadataToken(typeToken));
      // The first field in metadata order named either _name or m_Name is used.
      var field = typeInfo?.GetFields().FirstOrDefault(x => x.Name is "_name" or "m_Name");
      if (field == null || objectValue.GetFieldValue(@class, field.Token.Value, out var nameValue) < 0)
        return fallback;
      if (nameValue is ICorDebugReferenceValue nameReference && nameReference.Dereference(out var nameTarget) >= 0)
        nameValue = nameTarget;
      // A null or empty name also gives the fallback.
      return nameValue is ICorDebugStringValue stringValue && stringValue.GetString(out var name) >= 0 && !string.IsNullOrEmpty(name) ? name : fallback;
    }
  }
}
