/*
 * Represents a type bound to the runtime, with its metadata, an optional base type, and access to
 * its type object and its static fields and properties for a stack frame. The type object, static
 * fields and static properties are each available both as value references and as plain values,
 * and the fields and properties are filtered by a metadata predicate. The generic form adds static
 * method calls, chosen by predicate or by a given method and optionally given generic arguments,
 * plus a typed type-object value.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using MetadataLite.API;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Utils;

namespace TypeSystem
{
  public interface IReifiedType : IDebuggerHierarchyObject
  {
    IMetadataTypeLite MetadataType { get; }

    [CanBeNull]
    IReifiedType Base { get; }

    IValueReference GetTypeObject(IStackFrame frame);
   
    IEnumerable<IValueReference> GetStaticFields(IStackFrame frame, System.Func<IMetadataFieldLite, bool> filter);

    IEnumerable<IValueReference> GetStaticProperties(IStackFrame frame, System.Func<IMetadataPropertyLite, bool> filter);


    IValue GetTypeObjectValue(IStackFrame frame);

    IEnumerable<IValue> GetStaticFieldValues(IStackFrame frame, System.Func<IMetadataFieldLite, bool> filter);

    IEnumerable<IValue> GetStaticPropertyValues(IStackFrame frame, System.Func<IMetadataPropertyLite, bool> filter);
  }

  public interface IReifiedType<TValue> : IReifiedType
  {
    TValue CallStaticMethod(IStackFrame frame, IValueFetchOptions options, System.Func<IMetadataMethodLite, bool> filter, params TValue[] arguments);

    TValue CallStaticMethod(IStackFrame frame, IValueFetchOptions options, System.Func<IMetadataMethodLite, bool> filter, IMetadataTypeLite[] methodGenericArguments, params TValue[] arguments);

    TValue CallStaticMethod(IStackFrame frame, IValueFetchOptions options, IMetadataMethodLite method, params TValue[] arguments);

    TValue GetTypeObjectValue(IStackFrame frame, IValueFetchOptions options);
  }
}
