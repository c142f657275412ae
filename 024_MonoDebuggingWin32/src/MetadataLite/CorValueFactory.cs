/*
 * Builds values inside the debuggee for the evaluator: primitives, strings, arrays, null
 * references, objects with or without a constructor run, and decimals. Most methods obtain an eval
 * from the frame or its thread, create the raw ICorDebugValue, and wrap it with
 * SimpleCorValue.Create. Types given as metadata are turned into reified types through the
 * injected TypeUniverse for the frame's app domain. Several methods cast the frame's session to
 * CorDebuggerSession and reified types to CorReifiedType, so they work only with frames and types
 * of this backend.
 */
using System.Linq;
using System.Security;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Debugger.CorApi.SharpGenUtil;
using JetBrains.Metadata.Reader.API;
using JetBrains.UI.Interop;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.MetadataLite.Services;
using Mono.Debugging.TypeSystem;
using Mono.Debugging.Win32.CallStacks;
using Mono.Debugging.Win32.CorCalls;
using Mono.Debugging.Win32.CorMethodCalls;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.TypeSystem;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.MetadataLite;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class CorValueFactory : IValueFactory<ICorValue>
{
  /// <summary>
  /// Must be set before any method that resolves metadata types, known types or arrays is called.
  /// </summary>
  [Injected]
  public CorTypeUniverse TypeUniverse { get; protected internal set; }

  /// <summary>
  /// Maps the boxed value's CLR type to a CorElementType. For bool, char, integer and
  /// floating-point types it creates a default value through an eval and then overwrites its bits;
  /// for example, an int 8080 becomes ELEMENT_TYPE_I4 set to 8080. Any other mapping throws
  /// VerificationException, and strings and decimals have their own methods.
  /// </summary>
  public ICorValue CreatePrimitive(IStackFrame frame, IValueFetchOptions options, object value)
  {
    var type = value.GetType();
    var corElementType = type.ToElementType();
    switch (corElementType)
    {
      // primitive types
      case CorElementType.ELEMENT_TYPE_BOOLEAN:
      case CorElementType.ELEMENT_TYPE_CHAR:
      case CorElementType.ELEMENT_TYPE_I1:
      case CorElementType.ELEMENT_TYPE_U1:
      case CorElementType.ELEMENT_TYPE_I2:
      case CorElementType.ELEMENT_TYPE_U2:
      case CorElementType.ELEMENT_TYPE_I4:
      case CorElementType.ELEMENT_TYPE_U4:
      case CorElementType.ELEMENT_TYPE_I8:
      case CorElementType.ELEMENT_TYPE_U8:
      case CorElementType.ELEMENT_TYPE_I:
      case CorElementType.ELEMENT_TYPE_U:
      case CorElementType.ELEMENT_TYPE_R4:
      case CorElementType.ELEMENT_TYPE_R8:
        var myEval = frame.CreateEval();
        HResultsEx.AssertSucceeded(myEval.CreateValue(corElementType, null, out var corDebugValue), "myEval.CreateValue(corElementType, null, out corDebugValue)");
        // The created value is resolved to ICorDebugGenericValue so that its raw contents can be
        // written with SetValue.
        var corDebugGenericValue = corDebugValue.GetRealObject<ICorDebugGenericValue>((CorDebuggerSession)frame.DebuggerSession, true);
        corDebugGenericValue.SetValue(value);
        return SimpleCorValue.Create(corDebugGenericValue);
      default:
        throw new VerificationException($"Cannot create value from object of type {type}");
    }
  }

  /// <summary>
  /// Delegates to the session's NewString, using a fresh eval from the frame.
  /// </summary>
  public ICorValue CreateString(IStackFrame frame, IValueFetchOptions options, string s)
  {
    var frameSession = (CorDebuggerSession)frame.DebuggerSession;
    var corDebugValue = frameSession.NewString(frame, options, frame.CreateEval(), s);
    return SimpleCorValue.Create(corDebugValue);
  }

  /// <summary>
  /// Resolves the element type to its System.Type object in the debuggee, reads that value, and
  /// then invokes Array.CreateInstance(type, length) from the known types of the frame's app
  /// domain. The returned array has default elements.
  /// </summary>
  public ICorValue CreateSzArray(IStackFrame frame, IValueFetchOptions options, IMetadataTypeLite elementType, int length)
  {
    var elementReifiedType = TypeUniverse.GetReifiedType(frame.GetAppDomainId(), elementType);
    var elementTypeObject = ((CorReifiedType)elementReifiedType).GetTypeObject(frame);
    var corElementType = ((IValueReference<ICorValue>)elementTypeObject).GetValue(options);
    var arrayReifiedType = TypeUniverse.KnownTypes.ForDomain(frame.GetAppDomainId()).Array.CreateInstance(corElementType, length);
    return arrayReifiedType.Call(frame, options);
  }

  /// <summary>
  /// Multidimensional arrays are not supported, and every call throws NotSupportedException.
  /// </summary>
  public ICorValue CreateMdArray(IStackFrame frame, IValueFetchOptions options, IMetadataTypeLite elementType, int[] lengths, int[] lowerBounds)
  {
    throw new System.NotSupportedException();
  }

  /// <summary>
  /// A value created for ELEMENT_TYPE_CLASS with no class gives an untyped null object reference.
  /// </summary>
  public ICorValue CreateNullReference(IStackFrame frame, IValueFetchOptions options)
  {
    HResultsEx.AssertSucceeded(frame.GetCorThread().CorDebugThread.CreateEval(out var eval), "frame.CorFrame().GetChain().GetThread().CreateEval(out eval)");
    HResultsEx.AssertSucceeded(eval.CreateValue(CorElementType.ELEMENT_TYPE_CLASS, null, out var result), "eval.CreateValue(CorElementType.ELEMENT_TYPE_CLASS, null, out var result)");
    return SimpleCorValue.Create(result);
  }

  /// <summary>
  /// Uses ICorDebugEval2.CreateValueForType with the reified CorType, so the null reference carries
  /// the requested static type.
  /// </summary>
  public ICorValue CreateNullReference(IStackFrame frame, IValueFetchOptions options, IMetadataTypeLite type)
  {
    var reifiedType = TypeUniverse.GetReifiedType(frame.GetAppDomainId(), type);

    HResultsEx.AssertSucceeded(frame.GetCorThread().CorDebugThread.CreateEval(out var eval), "frame.CorFrame().GetChain().GetThread().CreateEval(out eval)");
    HResultsEx.AssertSucceeded(eval.QIStrong<ICorDebugEval2>().CreateValueForType(((CorReifiedType)reifiedType).CorType, out var result), "eval.QI<ICorDebugEval2>().CreateValueForType(((CorReifiedType) reifiedType).CorType, out result)");
    return SimpleCorValue.Create(result);
  }

  /// <summary>
  /// Allocates an instance without running any constructor, so its fields keep default values.
  /// </summary>
  public ICorValue CreateObjectNoConstructor(IStackFrame frame, IValueFetchOptions options, IMetadataTypeLite type)
  {
    var reifiedType = TypeUniverse.GetReifiedType(frame.GetAppDomainId(), type);
    return SimpleCorValue.Create(NewObjectNoConstructor(frame, options, reifiedType));
  }

  /// <summary>
  /// Maps each argument's exact runtime type to a metadata type and picks the constructor through
  /// GetCtor; for example, one int argument selects ctor(int). If a constructor is found, each
  /// argument is converted to the declared parameter type, using the class's type arguments, and
  /// the constructor runs through RuntimeInvoke. With no matching constructor and no arguments, the
  /// object is allocated without a constructor; otherwise EvaluatorException is thrown.
  /// </summary>
  public ICorValue CreateObjectWithConstructorIfNeeded(IStackFrame stackFrame, IEvaluationOptions options, IMetadataTypeLite type, ICorValue[] args)
  {
    var frameSession = (CorDebuggerSession)stackFrame.DebuggerSession;
    var reifiedType = CorMetadataUtil.ConstructCorType(((JetMetadataTypeLite)type).MetadataType, frameSession, stackFrame.GetCorAppDomain(), stackFrame.GetCorModule());
    var argRealValues = new ICorDebugValue[args.Length];
    var argTypes = new ICorDebugType[args.Length];
    var argMetadataTypes = new IMetadataTypeLite[args.Length];
    for (var i = 0; i < args.Length; i++)
    {
      argRealValues[i] = args[i].Value;
      argTypes[i] = argRealValues[i].GetExactType();
      argMetadataTypes[i] = argTypes[i].GetMetadataType(frameSession).ToLite();
    }

    var constructorMethod = type.GetCtor(argMetadataTypes);
    if (constructorMethod != null)
    {
      var semiRealEval = stackFrame.CreateEval();
      // The constructor's metadata token is resolved to a function in the module of the
      // constructed class.
      var method = (constructorMethod as JetMetadataMethodLite).Method;
      var function = reifiedType.GetClass().GetModule().GetFunctionFromToken(method.Token.Value);
      for (var i = 0; i < args.Length; i++)
      {
        var parameterType = method.Parameters[i].Type;
        var argumentObject = CorValueUtil.ConvertArgIfNeeded(
          args[i], semiRealEval, parameterType,
          reifiedType.TypeParameters(true).ConstructMetadataTypes(frameSession),
          [], stackFrame, options);
        argRealValues[i] = argumentObject.Value;
      }

      var constructorCall = new CorParameterizedConstructorMethodCall(frameSession, function, reifiedType.TypeParameters(true), argRealValues, stackFrame.CallStack.Thread, options, semiRealEval);
      var callPresentableResult = frameSession.RuntimeInvoke(stackFrame, constructorCall, options);
      return SimpleCorValue.Create(callPresentableResult);
    }

    if (args.Length == 0)
    {
      // args.Length == 0 -> we try to create any instance of this type without calling a constructor.
      var corClass = reifiedType.GetClass();
      var typeParameters = reifiedType.TypeParameters(true);
      var thread = stackFrame.CallStack.Thread;
      var callPresentableResult = frameSession.RuntimeInvoke(stackFrame, new CorNewObjectNoConstructorCall(frameSession, corClass, 
        typeParameters, thread, options, stackFrame.CreateEval()), options);
      return SimpleCorValue.Create(callPresentableResult);
    }

    // Better to throw an exception than return null (because NRE will be later).
    throw new EvaluatorException("Could not find constructor of type");
  }

  /// <summary>
  /// Shared by CreateObjectNoConstructor and CreateDecimal; it casts the frame, session and type to
  /// this backend's concrete types.
  /// </summary>
  private ICorDebugValue NewObjectNoConstructor(IStackFrame frame, IValueFetchOptions options, IReifiedType reifiedType)
  {
    return CorDebugTypeUtil.NewObjectNoConstructor(((CorReifiedType)reifiedType).CorType, (IStackFrame<ICorFrame>)frame, (CorDebuggerSession)frame.DebuggerSession, options, null);
  }

  /// <summary>
  /// Allocates a byte array of values.Length elements and then writes all bytes directly into
  /// process memory instead of setting each element. For empty input the write is skipped and the
  /// array is returned as allocated.
  /// </summary>
  public ICorValue CreateByteArray(IStackFrame frame, IValueFetchOptions options, byte[] values)
  {
    var session = (CorDebuggerSession)frame.DebuggerSession;
    var ambiguousByteArrayValue = SimpleCorValue.Create(session.NewArray(session, CorElementType.ELEMENT_TYPE_U1, null, values.Length, frame.CallStack.Thread, frame.CreateEval(), options));

    if (values.Length == 0)
      return ambiguousByteArrayValue;

    var byteArray = ambiguousByteArrayValue.GetRealObject<ICorDebugArrayValue>(session);
    session.CorProcess.WriteCorArrayToMemory(values, byteArray);
    return ambiguousByteArrayValue;
  }

  public unsafe ICorValue CreateDecimal(IStackFrame frame, IValueFetchOptions options, decimal d)
  {
    var newObjectNoConstructor = NewObjectNoConstructor(frame, options.AllowFullInvokes(set: true), TypeUniverse.KnownTypes.ForFrame(frame).Decimal.ReifiedType);
    // Copies the 16 bytes of the .NET decimal representation of d unchanged over the new Decimal
    // instance's value.
    ICorDebugGenericValueEx.WriteValue(newObjectNoConstructor.Unwrap().QIStrong<ICorDebugGenericValue>(), &d, 16);
    return SimpleCorValue.Create(newObjectNoConstructor);
  }
}
