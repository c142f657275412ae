/*
 * Exposes a thread's current exception as a read-only value reference. The value is fetched from
 * the thread's physical adapter on every read. The declared type is resolved once against the
 * thread's top frame and then cached.
 */
using System;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using JetBrains.Metadata.Utils;

using Microsoft.CodeAnalysis;


using MetadataLite.API;
using TypeSystem;
using JetBrains.Annotations;

namespace Mono.Debugging.Backend.Threads {
  public class ActiveExceptionValueReference<TValue> : IValueReference<TValue> where TValue : class {
    private readonly ITypeUniverse myTypeUniverse;
    private readonly IValueRoleFactory<TValue> myRoleFactory;
    public IThread Thread { get; }
    private IMetadataTypeLite myDeclaredType;

    public ActiveExceptionValueReference(IThread thread, ITypeUniverse typeUniverse, IValueRoleFactory<TValue> roleFactory) {
      Thread = thread;
      myTypeUniverse = typeUniverse;
      myRoleFactory = roleFactory;
    }

    /// <summary>
    /// Resolution goes through OriginatingFrame, so this throws when the call stack has no managed
    /// frame.
    /// </summary>
    public IMetadataTypeLite DeclaredType =>
      myDeclaredType ?? (myDeclaredType = myTypeUniverse.GetTypeByAssemblyQualifiedName(OriginatingFrame, "System.Exception"));

    public string DefaultName => ValueReferenceNamingUtil.GetActiveExceptionName();

    public IValueRole GetPrimaryRole(IValueFetchOptions options) => myRoleFactory.GetPrimaryRole(this, options);

    public TValue GetValue(IValueFetchOptions options) {
      // The adapter must implement the generic adapter interface for TValue, or the cast throws
      // InvalidCastException. A null result becomes a value error naming the thread id.
      var exception = ((IThreadPhysicalAdapter<TValue>) Thread.PhysicalAdapter).GetActiveException();
      if (exception == null)
        throw ValueErrors.ValueError($"There is no active exception on thread {Thread.Id}");
      return exception;
    }

    public bool IsWriteable => false;

    public void SetValue(TValue value, IValueFetchOptions options) => throw ValueErrors.ReadOnlyReference("The value is read-only");

    public ValueOriginKind OriginKind => ValueOriginKind.ExceptionObject;
    public ValueFlags DefaultFlags => ValueFlags.None;

    /// <summary>
    /// The top frame serves as both origin and parent, so a thread without frames cannot host this
    /// reference.
    /// </summary>
    public IStackFrame OriginatingFrame => Thread.CallStack.TopFrame ?? throw new InvalidOperationException("There are no managed frames on the callstack");
    public IDebuggerHierarchyObject Parent => OriginatingFrame;
  }
}
