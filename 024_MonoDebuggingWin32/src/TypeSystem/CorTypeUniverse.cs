/*
 * Maps the debuggee's metadata types to the runtime's ICorDebugType objects and back to reified
 * types, and looks types up by name in an app domain's modules. GetCorType builds a runtime type
 * recursively: an array from its element type, a class from the module whose assembly MVID
 * matches, with each generic argument converted the same way. Name lookups search the domain's
 * modules with the core library first and return null when nothing is found. A missing app domain
 * or module, or unreadable metadata, raises a value error instead. RunClassInitializer calls into
 * the debuggee to run a type's static constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Win32.CorAppDomainsInfo;

namespace Mono.Debugging.Win32.TypeSystem
{
  /// <summary>
  /// The types of the debuggee as the runtime makes them: a metadata type is found in the module of
  /// its app domain that declares it and made concrete with its generic arguments (an array over its
  /// element type); each runtime type is seen through a <see cref="CorReifiedType"/>.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorTypeUniverse : TypeUniverseBase<ICorValue>
  {
    /// <summary>
    /// Every member reads the injected services, so they must be set before the universe is used.
    /// </summary>
    [Injected] public CorDebuggerSession Session { get; protected internal set; }
    [Injected] public IValueServicesFacade<ICorValue> Services { get; protected internal set; }
    [Injected] public IMetadataLiteInvocator<ICorValue> CorInvocator { get; protected internal set; }
    [Injected] public IDebuggingHelper<ICorValue> DebuggingHelper { get; protected internal set; }

    public override IValueServicesFacade<ICorValue> ValueServices => Services;

    protected override IMetadataLiteInvocator<ICorValue> Invocator => CorInvocator;

    /// <summary>
    /// Throws a value error when the runtime type's metadata cannot be found; otherwise each call
    /// builds a new CorReifiedType.
    /// </summary>
    [NotNull]
    public CorReifiedType GetReifiedType([NotNull] ICorDebugType type) =>
      new((type.GetMetadataType(Session) ?? throw ValueErrors.ValueError("The metadata of the runtime's type cannot be read")).ToLite(),
        type, this, ValueServices, Invocator, DebuggingHelper);

    /// <summary>
    /// Converts through the runtime type, so it throws as GetCorType does when the domain, module
    /// or class is missing.
    /// </summary>
    public override IReifiedType GetReifiedType(ulong appDomain, IMetadataTypeLite metadataType) =>
      GetReifiedType(GetCorType(GetAppDomain(appDomain), metadataType));

    public override IMetadataTypeLite GetTypeByAssemblyQualifiedName(ulong appDomainId, IMetadataType parsedTypeName)
    {
      // Only class types can be found by name; arrays and other parsed shapes give null.
      if (parsedTypeName is not IMetadataClassType classType) return null;
      var typeInfo = FindTypeInfo(GetAppDomain(appDomainId), classType.Type.FullyQualifiedName);
      // The parsed generic arguments are kept on the found definition.
      return typeInfo == null ? null : new MetadataClassType(typeInfo, classType.Arguments).ToLite();
    }

    public override IMetadataTypeLite GetTypeByAssemblyQualifiedName(IStackFrame frame, IMetadataType parsedTypeName) =>
      GetTypeByAssemblyQualifiedName(frame.GetAppDomainId(), parsedTypeName);

    public override IMetadataTypeLite GetTypeByFullName(IStackFrame frame, string fullName) =>
      FindTypeInfo(GetAppDomain(frame.GetAppDomainId()), fullName)?.ToLite();

    /// <summary>Runs the type's initializer in the debuggee (RuntimeHelpers.RunClassConstructor of its type handle).</summary>
    public override void RunClassInitializer(IReifiedType reifiedType, IStackFrame frame, IValueFetchOptions options)
    {
      // The steps run in order: the debuggee's Type object for the type is read first, and its
      // TypeHandle getter is called in the debuggee to get a runtime handle. That handle is then
      // passed to the one-parameter RuntimeHelpers.RunClassConstructor.
      var typeObject = ((IReifiedType<ICorValue>)reifiedType).GetTypeObjectValue(frame, options);
      var typeType = KnownTypes.ForDomain(frame.GetAppDomainId()).Type.ReifiedType.MetadataType;
      // First throws InvalidOperationException if System.Type has no instance get_TypeHandle.
      var getTypeHandle = typeType.GetMethods().First(method => method.Name == "get_TypeHandle" && !method.IsStatic);
      var handle = Invocator.CallMethod(frame, options, typeType, getTypeHandle, Array.Empty<IMetadataTypeLite>(), typeObject);
      var helpers = GetTypeByFullName(frame, "System.Runtime.CompilerServices.RuntimeHelpers")
                    ?? throw ValueErrors.ValueError("System.Runtime.CompilerServices.RuntimeHelpers is not loaded");
      ((IReifiedType<ICorValue>)GetReifiedType(frame.GetAppDomainId(), helpers)).CallStaticMethod(frame, options,
        method => method.Name == "RunClassConstructor" && method.Parameters.Length == 1, handle);
    }

    /// <summary>The runtime's type of the metadata type in the app domain: its class, from the module that declares it, with its generic arguments; an array of its element type.</summary>
    [NotNull]
    public ICorDebugType GetCorType([NotNull] CorAppDomainInfo appDomain, [NotNull] IMetadataTypeLite metadataType)
    {
      if (metadataType.IsArray)
      {
        var element = GetCorType(appDomain, metadataType.ElementType);
        // A vector maps to SZARRAY and any other array to ARRAY with its rank. Example: for
        // List<int[]>, int is converted first, then int[] as an SZARRAY of rank 1, then List`1 is
        // parameterized with it.
        var szArray = ((JetMetadataTypeLite)metadataType).MetadataType is IMetadataArrayType { IsVector: true };
        ((ICorDebugAppDomain2)appDomain.AppDomain).GetArrayOrPointerType(
          szArray ? CorElementType.ELEMENT_TYPE_SZARRAY : CorElementType.ELEMENT_TYPE_ARRAY, (uint)metadataType.ArrayRank, element, out var arrayType)
          .AssertSucceeded("GetArrayOrPointerType");
        return arrayType;
      }

      var typeInfo = ((JetMetadataTypeLite)metadataType).TypeInfo ?? throw ValueErrors.ValueError($"{metadataType.FullName} is not a class of a module");
      // The declaring module is matched by its assembly's MVID, so a type whose assembly is not
      // loaded in this domain is an error; modules without metadata are skipped.
      var module = GetModules(appDomain).FirstOrDefault(x => x.Metadata?.MetadataAssembly is { } assembly && assembly.Mvid == typeInfo.Assembly.Mvid)
                   ?? throw ValueErrors.ValueError($"The module of {metadataType.FullName} is not loaded");
      var @class = module.Module.GetClassFromToken(typeInfo.Token.Value);
      // Generic arguments are converted recursively before the class is parameterized; a
      // non-generic class gets an empty argument list.
      var arguments = metadataType.GenericArguments.Select(x => GetCorType(appDomain, x)).ToArray();
      ((ICorDebugClass2)@class).GetParameterizedType(
        metadataType.IsValueType ? CorElementType.ELEMENT_TYPE_VALUETYPE : CorElementType.ELEMENT_TYPE_CLASS, arguments, out var type)
        .AssertSucceeded("GetParameterizedType");
      return type;
    }

    [NotNull]
    public CorAppDomainInfo GetAppDomain(ulong appDomainId) =>
      Session.AppDomainsManager.GetAllAppDomains().FirstOrDefault(x => x.Id == appDomainId)
      ?? throw ValueErrors.ValueError($"No app domain {appDomainId}");

    /// <summary>The domain's modules, its core library first.</summary>
    [NotNull]
    private static IEnumerable<CorModuleInfo> GetModules([NotNull] CorAppDomainInfo appDomain) =>
      appDomain.Modules.OfType<CorModuleInfo>().OrderBy(x => x.IsCorLib ? 0 : 1);

    /// <summary>
    /// Returns the first module's match. OrderBy is stable and puts the core library first, so a
    /// name the core library defines resolves there before any other module; a module with no
    /// metadata gives null and is passed over.
    /// </summary>
    [CanBeNull]
    private static IMetadataTypeInfo FindTypeInfo([NotNull] CorAppDomainInfo appDomain, [NotNull] string fullName) =>
      GetModules(appDomain).Select(x => x.Metadata?.MetadataAssembly.GetTypeInfoFromQualifiedName(fullName, true)).FirstOrDefault(x => x != null);
  }
}
