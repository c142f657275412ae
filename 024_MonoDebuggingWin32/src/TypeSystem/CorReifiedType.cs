/*
 * Wraps a debugger-API type handle as a reified type, resolving its base type through the shared
 * type universe and reading and writing its static fields. A static read first tries the
 * interpreter path, which needs no target invokes. Failing that, literal fields come from metadata
 * constants, and other fields are read through the handle with the current frame, with one retry
 * when storage is not ready and invokes are allowed. A write reads the field's current value
 * object and copies the new value into it.
 */
using System;
using Debugger.Common.Metadata;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.Interop.WinApi;
using JetBrains.Metadata.Access;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Managed;
using Mono.Debugging.Client.Values.Managed.Array;
using Mono.Debugging.Client.Values.Managed.Object;
using Mono.Debugging.Client.Values.Managed.Pointers;
using Mono.Debugging.Client.Values.Managed.Primitives;
using Mono.Debugging.Client.Values.Managed.Primitives.Classed;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.ConversionXXX;
using Mono.Debugging.MetadataLite;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.Invocation;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.MetadataLite.Services;
using Mono.Debugging.TypeSystem;
using Mono.Debugging.Win32.CallStacks;
using Mono.Debugging.Win32.CorFunEval;
using Mono.Debugging.Win32.CorMethodCalls;
using Mono.Debugging.Win32.Utils;
using SharpGen.Runtime;

namespace Mono.Debugging.Win32.TypeSystem {
  public class CorReifiedType : ReifiedTypeBase<ICorValue> {
    private readonly CorTypeUniverse myTypeUniverse;
    private readonly IMetadataLiteInvocator<ICorValue> myInvocator;
    private readonly IDebuggingHelper<ICorValue> myDebuggingHelper;

    public override IReifiedType Base {
      get {
        // Only class and value types report a base here; arrays, pointers, primitives and other
        // element kinds yield null without calling GetBase.
        CorElementType elementType = CorType.Type();
        if (elementType != CorElementType.ELEMENT_TYPE_CLASS && elementType != CorElementType.ELEMENT_TYPE_VALUETYPE)
          return null;
        
        CorHResultUtil.ThrowIfFailed(
          CorType.GetBase(out ICorDebugType @base),
          "Failed to get base type",
          ValueErrors.ValueError);
        
        // A successful GetBase can still return no type, and that case maps to null rather than a
        // universe lookup.
        if (@base == null)
          return null;

        return myTypeUniverse.GetReifiedType(@base);
      }
    }
    
    public ICorDebugType CorType { get; }
    
    public CorReifiedType(
      [NotNull] IMetadataTypeLite metadataType,
      [NotNull] ICorDebugType type,
      [NotNull] CorTypeUniverse typeUniverse,
      [NotNull] IValueServicesFacade<ICorValue> valueServices,
      [NotNull] IMetadataLiteInvocator<ICorValue> invocator,
      [NotNull] IDebuggingHelper<ICorValue> debuggingHelper)
      : base(metadataType, typeUniverse, valueServices, invocator, debuggingHelper) {
      CorType = type;
      myTypeUniverse = typeUniverse;
      myInvocator = invocator;
      myDebuggingHelper = debuggingHelper;
    }

    protected override bool TryReadStaticCtorNoInvokes(IMetadataFieldLite field, IStackFrame frame, [NotNull] IValueFetchOptions options, out ICorValue result) {
      result = null;
      // Other field kinds return false at once, without the base-class attempt, because the
      // interpreter helper needs the underlying metadata field.
      if (!(field is JetMetadataFieldLite jetMetadataFieldLite)) return false;

      if (InterpretUtils.TryGetStaticFieldRunCCtorIfNeeded(
        frame,
        jetMetadataFieldLite.MetadataField,
        options,
        Logger.GetLogger<CorReifiedType>(),
        out var resultValue)) {
        // The value the helper found is captured in a lambda, so CorValue.Create receives it
        // through a factory.
        result = CorValue.Create(() => resultValue);
        return true;
      }

      return base.TryReadStaticCtorNoInvokes(field, frame, options, out result);
    }

    protected override ICorValue DoReadStaticField(IMetadataFieldLite field, IStackFrame frame, IValueFetchOptions options) {
      // The frame is resolved before the literal check, so a frame with no ICorDebugFrame throws
      // even for a constant field.
      ICorDebugFrame corFrame = StackFrameEx.CorFrame(frame).GetCorDebugFrame() ?? throw ValueErrors.ValueError("ICorDebugFrame is not available");

      // Literal fields have no runtime storage, so their value is built from the metadata constant
      // and the field's declared type.
      if (field.IsLiteral) {
        return ValueServices.ValueFactory.CreateSimple(frame, options, field.GetLiteralValue(), field.Type);
      }

      // The cast requires every non-literal field to be a JetMetadataFieldLite; any other kind
      // throws here.
      MetadataToken token = ((JetMetadataFieldLite)field).MetadataField.Token;

      int recordHResult = CorType.GetStaticFieldValue(token.Value, corFrame, out ICorDebugValue result);
      // Each of these three HResults means the static storage could not be read yet. With invokes
      // allowed, GetTypeObjectValue is called only for its effect on the debuggee, its result is
      // discarded, and the read is retried once.
      if (CorHResultUtil.IsOneOfHResults(recordHResult, new[] {
          HResults.CORDBG_E_CLASS_NOT_LOADED,
          HResults.E_FAIL,
          HResults.CORDBG_E_STATIC_VAR_NOT_AVAILABLE})
        && options.AllowTargetInvoke) {
        GetTypeObjectValue(frame, options);
        recordHResult = CorType.GetStaticFieldValue(token.Value, corFrame, out result);
      }
      
      // Throws with the first HResult when no retry happened, otherwise with the retry's HResult.
      CorHResultUtil.ThrowIfFailed(
        recordHResult,
        "Failed to read static field",
        ValueErrors.FieldReadError);
      
      return SimpleCorValue.Create(result);
    }

    protected override void WriteStaticField(
      IMetadataFieldLite field, ICorValue newValue, [NotNull] IStackFrame originatingFrame, [NotNull] IValueFetchOptions options) {
      // The write goes through ReadStaticField, so it uses the same literal, interpreter and retry
      // paths as a read. It then overwrites the returned value object in place.
      ICorDebugValue fieldValue = ReadStaticField(field, originatingFrame, options).Value;
      newValue.Value.CopyTo(fieldValue, false);
    }
  }
}
