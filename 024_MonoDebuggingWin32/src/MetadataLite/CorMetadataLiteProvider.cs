/*
 * Gives the lightweight metadata type of debuggee values by converting the runtime type through
 * the session and wrapping it as a lite type.
 */
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.Values;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.MetadataLite.Services;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.MetadataLite;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class CorMetadataLiteProvider : IValueMetadataProvider<ICorValue>
{
  private readonly CorDebuggerSession mySession;

  public CorMetadataLiteProvider(CorDebuggerSession session)
  {
    mySession = session;
  }

  public IMetadataTypeLite GetValueType(ICorValue value)
  {
    // GetExactType gives the runtime type, so a value held through a base type reports its actual
    // derived type.
    ICorDebugType type = value.Value.GetExactType();
    return GetMetadataType(type);
  }

  public IMetadataTypeLite GetMetadataType(ICorDebugType corType)
  {
    return corType.GetMetadataType(mySession).ToLite();
  }
}
