/*
 * These records describe where a call-stack method comes from, which is a live frame, an async
 * state machine or bare metadata. They also pair metadata return values, parameters and generic
 * arguments with their resolved types for the signature builder.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Win32.Frames;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed;

/// <summary>
/// This is the base for the three nested source kinds, so callers can switch on the concrete record
/// type.
/// </summary>
public abstract record PresentingSource
{
  public sealed record FromFrame([NotNull] IStackFrame<ICorFrame> Frame) : PresentingSource;

  public sealed record FromAsyncStateMachine([NotNull] AsyncStateMachineDecorator<ICorValue> StateMachine)
    : PresentingSource;

  public sealed record FromMetadata([NotNull] IMetadataMethod MetadataMethod) : PresentingSource;
}

public sealed record MethodReturnValue([NotNull] IMetadataReturnValue MetadataReturnValue, [NotNull] IMetadataType Type);

public sealed record MethodParameter([NotNull] IMetadataParameter MetadataParameter, [NotNull] IMetadataType Type);

public sealed record MethodGenericArgument([NotNull] IMetadataTypeParameter MetadataTypeParameter, [NotNull] IMetadataType Type);
