/*
 * Maps the debuggee's type mirrors to reified types and looks types up by name. A single cache
 * keyed by mirror id makes every request for a mirror return the same SoftReifiedType. Each
 * reified type keeps a reference back to the universe, so it can reach the value services and
 * reify its base type through the same cache. Name look-ups all go through FindType, which needs
 * the session's virtual machine. SoftReifiedType exposes static fields, properties and methods as
 * references whose reads and calls run through SoftValueServices in the given frame.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Soft.CallStacks;
using Mono.Debugging.Soft.MetadataLite.SoftMetadataLite;
using Mono.Debugging.Soft.Values;
using Mono.Debugging.Soft.Values.ValueReferences;
using TypeSystem;
using StackFrame = Mono.Debugger.Soft.StackFrame;

namespace Mono.Debugging.Soft.TypeSystem
{
  /// <summary>The types of the virtual machine as the evaluation sees them: one reified type per type mirror, found by name in the frame's domain.</summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftTypeUniverse : ITypeUniverse
  {
    /// <summary>
    /// Keyed by TypeMirror.Id, so two mirror objects with the same id share one entry. Under
    /// contention GetOrAdd may build two SoftReifiedType objects, but only one is stored and
    /// returned to every caller.
    /// </summary>
    private readonly ConcurrentDictionary<long, SoftReifiedType> myTypes = new();

    [Injected] public SoftDebuggerSession Session { get; protected internal set; }
    [Injected] public SoftValueServices ValueServices { get; protected internal set; }

    [NotNull]
    public SoftReifiedType GetReifiedType([NotNull] TypeMirror type) => myTypes.GetOrAdd(type.Id, _ => new SoftReifiedType(type, this));

    /// <summary>
    /// The metadata type must be a SoftMetadataTypeLite, or the cast throws.
    /// </summary>
    public IReifiedType GetReifiedType(ulong appDomain, IMetadataTypeLite metadataType) => GetReifiedType(((SoftMetadataTypeLite)metadataType).Mirror);

    /// <summary>
    /// An unknown domain id yields a null domain, which FindType replaces with the root domain.
    /// Only the full name is searched, so the assembly part of the parsed name does not narrow the
    /// look-up.
    /// </summary>
    public IMetadataTypeLite GetTypeByAssemblyQualifiedName(ulong appDomainId, IMetadataType parsedTypeName) =>
      FindType(Session.AppDomainsManager.GetAllAppDomains().FirstOrDefault(x => x.Id == appDomainId)?.AppDomain, parsedTypeName.FullName).ToLite();

    /// <summary>
    /// Searches the domain of the frame's own thread.
    /// </summary>
    public IMetadataTypeLite GetTypeByAssemblyQualifiedName(IStackFrame frame, IMetadataType parsedTypeName) =>
      FindType(frame.GetSoftFrame().Domain, parsedTypeName.FullName).ToLite();

    public IMetadataTypeLite GetTypeByFullName(IStackFrame frame, string fullName) => FindType(frame.GetSoftFrame().Domain, fullName).ToLite();

    /// <summary>The runtime runs a type's initializer itself when a static member of it is first read.</summary>
    public void RunClassInitializer(IReifiedType reifiedType, IStackFrame frame, IValueFetchOptions options)
    {
    }

    /// <summary>The loaded type with the full name in the domain (the domain's corlib first); null when none is loaded.</summary>
    [CanBeNull]
    public TypeMirror FindType([CanBeNull] AppDomainMirror domain, [NotNull] string fullName)
    {
      var vm = Session.GetVirtualMachineOrThrow();
      // A null domain stands for the root domain.
      domain ??= vm.RootDomain;
      // Corlib is asked first, without throwing and case-sensitively. Otherwise every loaded type
      // with the name is listed, and the first whose assembly belongs to this domain is taken.
      // Example: Foo loaded in domains 1 and 2 and looked up for domain 2 yields the domain-2
      // mirror; with no match the result is null.
      return domain.Corlib.GetType(fullName, false, false) ?? vm.GetTypes(fullName, false).FirstOrDefault(x => x.Assembly.Domain.Id == domain.Id);
    }
  }

  /// <summary>A type of the virtual machine: its static members and methods, read and called in the frame's thread.</summary>
  public class SoftReifiedType : IReifiedType<Value>
  {
    /// <summary>
    /// Used to reify the base type through the shared cache and to reach the value services.
    /// </summary>
    private readonly SoftTypeUniverse myUniverse;

    public SoftReifiedType([NotNull] TypeMirror type, [NotNull] SoftTypeUniverse universe)
    {
      Mirror = type;
      myUniverse = universe;
    }

    [NotNull] public TypeMirror Mirror { get; }

    public IMetadataTypeLite MetadataType => Mirror.ToLite();

    /// <summary>
    /// Null when the mirror has no base type; otherwise the base comes from the same cache, so
    /// walking up the chain reuses entries.
    /// </summary>
    public IReifiedType Base => Mirror.BaseType == null ? null : myUniverse.GetReifiedType(Mirror.BaseType);

    public IDebuggerHierarchyObject Parent => null;

    /// <summary>
    /// The frame must be a soft stack frame; the cast throws for any other frame.
    /// </summary>
    public IValueReference GetTypeObject(IStackFrame frame) => new SoftTypeObjectReference((IStackFrame<StackFrame>)frame, Mirror, myUniverse.ValueServices);

    /// <summary>
    /// Instance fields are dropped before the filter sees a field. No value is read here; each
    /// reference reads its field only when asked.
    /// </summary>
    public IEnumerable<IValueReference> GetStaticFields(IStackFrame frame, Func<IMetadataFieldLite, bool> filter) =>
      Mirror.GetFields().Where(x => x.IsStatic && filter(x.ToLite()))
        .Select(x => (IValueReference)new SoftStaticFieldReference((IStackFrame<StackFrame>)frame, x, myUniverse.ValueServices));

    /// <summary>
    /// Only static properties with a getter are kept, since reading one means calling its getter;
    /// write-only properties are left out.
    /// </summary>
    public IEnumerable<IValueReference> GetStaticProperties(IStackFrame frame, Func<IMetadataPropertyLite, bool> filter) =>
      Mirror.GetProperties().Select(x => x.ToLite()).Where(x => x.IsStatic && x.Getter != null && filter(x))
        .Select(x => (IValueReference)new SoftStaticPropertyReference((IStackFrame<StackFrame>)frame, x, myUniverse.ValueServices));

    public IValue GetTypeObjectValue(IStackFrame frame) =>
      ((IValueReference<Value>)GetTypeObject(frame)).ToValue(myUniverse.ValueServices, myUniverse.ValueServices, myUniverse.ValueServices);

    public IEnumerable<IValue> GetStaticFieldValues(IStackFrame frame, Func<IMetadataFieldLite, bool> filter) =>
      GetStaticFields(frame, filter).Cast<IValueReference<Value>>().ToValues(myUniverse.ValueServices, myUniverse.ValueServices, myUniverse.ValueServices);

    public IEnumerable<IValue> GetStaticPropertyValues(IStackFrame frame, Func<IMetadataPropertyLite, bool> filter) =>
      GetStaticProperties(frame, filter).Cast<IValueReference<Value>>().ToValues(myUniverse.ValueServices, myUniverse.ValueServices, myUniverse.ValueServices);

    public Value CallStaticMethod(IStackFrame frame, IValueFetchOptions options, Func<IMetadataMethodLite, bool> filter, params Value[] arguments) =>
      CallStaticMethod(frame, options, filter, Array.Empty<IMetadataTypeLite>(), arguments);

    /// <summary>
    /// First(filter) takes the first accepted static method in the order GetMethods returns them,
    /// and throws InvalidOperationException when none matches.
    /// </summary>
    public Value CallStaticMethod(IStackFrame frame, IValueFetchOptions options, Func<IMetadataMethodLite, bool> filter, IMetadataTypeLite[] methodGenericArguments,
      params Value[] arguments) =>
      CallStaticMethod(frame, options, Mirror.GetMethods().Where(x => x.IsStatic).Select(x => x.ToLite()).First(filter), arguments);

    /// <summary>
    /// Called with this type as owner, no method type arguments and no this value.
    /// </summary>
    public Value CallStaticMethod(IStackFrame frame, IValueFetchOptions options, IMetadataMethodLite method, params Value[] arguments) =>
      myUniverse.ValueServices.CallMethod(frame, options, MetadataType, method, Array.Empty<IMetadataTypeLite>(), null, arguments);

    /// <summary>
    /// Unlike the frame-only overload, this returns the mirror's type object directly, without a
    /// value reference.
    /// </summary>
    public Value GetTypeObjectValue(IStackFrame frame, IValueFetchOptions options) => Mirror.GetTypeObject();

    public override string ToString() => Mirror.FullName;
  }
}
