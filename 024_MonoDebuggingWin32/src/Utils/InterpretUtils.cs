using System;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Win32.TypeSystem;

namespace Mono.Debugging.Win32.Utils
{
  /// <summary>Reads of the debuggee's state that run no code in it.</summary>
  public static class InterpretUtils
  {
    /// <summary>
    /// The static field's value where the runtime holds it, with no call in the debuggee: the field of
    /// a class (not generic) that the runtime has initialised. A class whose initialiser has not run
    /// gives false, as no virtual execution of its initialiser is in these sources, and the caller
    /// reads the field its own way.
    /// </summary>
    public static bool TryGetStaticFieldRunCCtorIfNeeded([NotNull] IStackFrame frame, [NotNull] IMetadataField field,
      [NotNull] IValueFetchOptions options, [NotNull] ILogger logger, out ICorDebugValue value)
    {
      value = null;
      var corFrame = StackFrameEx.CorFrame(frame).GetCorDebugFrame();
      if (corFrame == null || field.DeclaringType.TypeParameters.Length > 0 || frame.DebuggerSession.TypeUniverse is not CorTypeUniverse universe)
        return false;
      try
      {
        var type = universe.GetCorType(universe.GetAppDomain(frame.GetAppDomainId()), field.DeclaringType.ToLite());
        return type.GetStaticFieldValue(field.Token.Value, corFrame, out value) >= 0 && value != null;
      }
      catch (Exception e)
      {
        logger.Warn(e, $"Failed to read static field {field.Name}");
        return false;
      }
    }
  }
}
