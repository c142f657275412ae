/*
 * Maps a debugger-side reified type back to the metadata-reader type it wraps, serving as the
 * metadata binder registered for Cor debugger sessions.
 */
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Evaluation.Metadata;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.TypeSystem;
using Mono.Debugging.Win32.MethodSemantics.Factories;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.Metadata;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class CorDebuggerMetadataBinder : IDebuggerMetadataBinder<IMetadataType>
{
  private readonly CorDebuggerSession mySession;

  public CorDebuggerMetadataBinder(CorDebuggerSession session)
  {
    mySession = session;
  }

  public IMetadataType ToMetadataType(IStackFrame stackFrame, IReifiedType type)
  {
    // The cast assumes the type's metadata is a JetMetadataTypeLite; any other implementation
    // throws InvalidCastException here.
    var metadataType = (JetMetadataTypeLite)type.MetadataType;
    return metadataType.MetadataType;
  }
}
