/*
 * Wraps one variable of a frame. The read delegate is called on every GetValue, so the value
 * always reflects the frame's current state. SetValue copies the new value's contents into the
 * storage the delegate returns at that moment. The frame serves as both parent and originating
 * frame, and the role comes from the shared role factory.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.Win32.Frames;

namespace Mono.Debugging.Win32.Values
{
  /// <summary>An argument, a local or the this of a frame of the runtime: read from the frame when asked, written by copying into its storage.</summary>
  public sealed class CorFrameVariableReference : IValueReference<ICorValue>
  {
    private readonly IStackFrame<ICorFrame> myFrame;
    private readonly Func<ICorValue> myRead;
    private readonly IValueRoleFactory<ICorValue> myRoleFactory;

    public CorFrameVariableReference([NotNull] IStackFrame<ICorFrame> frame, [NotNull] string name, [CanBeNull] IMetadataTypeLite declaredType,
      ValueOriginKind originKind, [NotNull] Func<ICorValue> read, [NotNull] IValueRoleFactory<ICorValue> roleFactory)
    {
      myFrame = frame;
      DefaultName = name;
      DeclaredType = declaredType;
      OriginKind = originKind;
      myRead = read;
      myRoleFactory = roleFactory;
    }

    public IDebuggerHierarchyObject Parent => myFrame;
    public IMetadataTypeLite DeclaredType { get; }
    public string DefaultName { get; }
    public ValueOriginKind OriginKind { get; }
    public ValueFlags DefaultFlags => ValueFlags.None;
    public IStackFrame OriginatingFrame => myFrame;
    /// <summary>
    /// The this value cannot be written; arguments and locals can.
    /// </summary>
    public bool IsWriteable => OriginKind != ValueOriginKind.This;
    public IValueRole GetPrimaryRole(IValueFetchOptions options) => myRoleFactory.GetPrimaryRole(this, options);
    public ICorValue GetValue(IValueFetchOptions options) => myRead();
    /// <summary>
    /// Writes by copying into the existing storage rather than replacing what the frame holds.
    /// </summary>
    public void SetValue(ICorValue value, IValueFetchOptions options) => value.Value.CopyTo(myRead().Value, false);
  }
}
