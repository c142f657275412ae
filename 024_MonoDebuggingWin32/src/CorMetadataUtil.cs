using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32
{
  /// <summary>The metadata of the runtime's functions and types, read from their modules' metadata.</summary>
  public static class CorMetadataUtil
  {
    /// <summary>The method of the function, with its declaring type; null when its module's metadata cannot be read.</summary>
    [CanBeNull]
    public static MethodSpecification GetMethodInfo([NotNull] ICorDebugFunction function, [NotNull] CorDebuggerSession session) =>
      session.GetMetadataForModule(function.GetModule())?.GetMethodFromToken(function.GetToken());

    /// <summary>The method of the frame's function; null for no frame, a frame of no function, or a module whose metadata cannot be read.</summary>
    [CanBeNull]
    public static IMetadataMethod GetMetadataMethod([NotNull] CorDebuggerSession session, [CanBeNull] Frames.ICorFrame frame) =>
      frame?.GetFunctionSafe() is { } function ? GetMethodInfo(function, session)?.Method : null;

    /// <summary>The method with the token in the module; null when the module's metadata cannot be read or holds no such method.</summary>
    [CanBeNull]
    public static IMetadataMethod GetMetadataMethod([NotNull] CorDebuggerSession session, [NotNull] ICorDebugModule module, uint methodDef) =>
      session.GetMetadataForModule(module)?.GetMethodFromToken(methodDef)?.Method;

    /// <summary>
    /// The runtime's type of the metadata type in the app domain (of the frame whose module names it):
    /// its class from the domain's module that declares it, with its generic arguments.
    /// </summary>
    [NotNull]
    public static ICorDebugType ConstructCorType([NotNull] IMetadataType type, [NotNull] CorDebuggerSession session,
      [NotNull] ICorDebugAppDomain appDomain, [CanBeNull] ICorDebugModule module = null) =>
      ConstructCorType(type, session, appDomain, System.Array.Empty<ICorDebugType>(), System.Array.Empty<ICorDebugType>(), module, null,
        System.Array.Empty<ICorDebugType>());

    /// <summary>
    /// As <see cref="ConstructCorType(IMetadataType,CorDebuggerSession,ICorDebugAppDomain,ICorDebugModule)"/>, with the generic
    /// parameters of the type and of the method it is used in replaced by the runtime's types given, and a type among the known
    /// ones (the runtime types of a call's values) taken as it is; the types made on the way are kept in the cache (by full name).
    /// </summary>
    [NotNull]
    public static ICorDebugType ConstructCorType([NotNull] IMetadataType type, [NotNull] CorDebuggerSession session, [NotNull] ICorDebugAppDomain appDomain,
      [NotNull] ICorDebugType[] typeGenericArguments, [NotNull] ICorDebugType[] methodGenericArguments, [CanBeNull] ICorDebugModule module,
      [CanBeNull] System.Collections.Generic.IDictionary<string, ICorDebugType> cache, [NotNull] ICorDebugType[] knownTypes)
    {
      if (type is IMetadataTypeParameterReferenceType parameter)
      {
        var arguments = parameter.TypeParameter.MethodOwner == null ? typeGenericArguments : methodGenericArguments;
        return parameter.TypeParameter.Index < arguments.Length
          ? arguments[parameter.TypeParameter.Index]
          : throw new Mono.Debugging.Evaluation.EvaluatorException($"The generic parameter {parameter.TypeParameter.Name} has no argument");
      }

      cache ??= new System.Collections.Generic.Dictionary<string, ICorDebugType>();
      if (cache.TryGetValue(type.FullName, out var constructed))
        return constructed;
      constructed = System.Linq.Enumerable.FirstOrDefault(knownTypes, x => x.GetMetadataType(session)?.IsEqualTo(type) == true)
                    ?? Construct();
      cache[type.FullName] = constructed;
      return constructed;

      ICorDebugType Element(IMetadataType element) =>
        ConstructCorType(element, session, appDomain, typeGenericArguments, methodGenericArguments, module, cache, knownTypes);

      ICorDebugType Construct()
      {
        ICorDebugType result;
        switch (type)
        {
          case IMetadataArrayType array:
            ((ICorDebugAppDomain2)appDomain).GetArrayOrPointerType(array.IsVector ? CorElementType.ELEMENT_TYPE_SZARRAY : CorElementType.ELEMENT_TYPE_ARRAY,
              array.Rank, Element(array.ElementType), out result).AssertSucceeded("GetArrayOrPointerType");
            return result;
          case IMetadataPointerType pointer:
            ((ICorDebugAppDomain2)appDomain).GetArrayOrPointerType(CorElementType.ELEMENT_TYPE_PTR, 0, Element(pointer.Type), out result).AssertSucceeded("GetArrayOrPointerType");
            return result;
          case IMetadataReferenceType reference:
            ((ICorDebugAppDomain2)appDomain).GetArrayOrPointerType(CorElementType.ELEMENT_TYPE_BYREF, 0, Element(reference.Type), out result).AssertSucceeded("GetArrayOrPointerType");
            return result;
          case IMetadataClassType classType:
            var typeInfo = classType.Type;
            var moduleInfo = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<CorAppDomainsInfo.CorModuleInfo>(
                               session.AppDomainsManager.GetOrCreateAppDomainInfo(appDomain).Modules),
                             x => x.Metadata?.MetadataAssembly is { } assembly && assembly.Mvid == typeInfo.Assembly?.Mvid);
            var typeModule = moduleInfo?.Module ??
                             (module != null && typeInfo.Assembly != null &&
                              session.AppDomainsManager.GetOrCreateModuleInfo(module).Metadata?.MetadataAssembly?.Mvid == typeInfo.Assembly.Mvid ? module : null)
                             ?? throw new Mono.Debugging.Evaluation.EvaluatorException($"The module of {typeInfo.FullyQualifiedName} is not loaded");
            var @class = typeModule.GetClassFromToken(typeInfo.Token.Value);
            var arguments = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(classType.Arguments, Element));
            ((ICorDebugClass2)@class).GetParameterizedType(
              Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterMetadataEx.IsValueType(classType) ? CorElementType.ELEMENT_TYPE_VALUETYPE : CorElementType.ELEMENT_TYPE_CLASS,
              arguments, out result).AssertSucceeded("GetParameterizedType");
            return result;
          default:
            throw new Mono.Debugging.Evaluation.EvaluatorException($"The runtime has no type for {type.FullName}");
        }
      }
    }

    /// <summary>The runtime's type of the metadata type, with the generic parameters replaced by the runtime's types given, in the app domain (of the module's code).</summary>
    [NotNull]
    public static ICorDebugType ConstructCorType([NotNull] this IMetadataType type, [NotNull] ICorDebugType[] typeGenericArguments,
      [NotNull] ICorDebugType[] methodGenericArguments, [NotNull] CorDebuggerSession session, [NotNull] ICorDebugAppDomain appDomain,
      [CanBeNull] ICorDebugModule module) =>
      ConstructCorType(type, session, appDomain, typeGenericArguments, methodGenericArguments, module, null, System.Array.Empty<ICorDebugType>());

    /// <summary>The runtime's types of the metadata types, in the frame's app domain.</summary>
    [NotNull]
    public static ICorDebugType[] ConstructCorTypes([NotNull] this IMetadataType[] types, [NotNull] ICorDebugType[] typeGenericArguments,
      [NotNull] ICorDebugType[] methodGenericArguments, [NotNull] Mono.Debugging.Client.CallStacks.IStackFrame frame, [NotNull] CorDebuggerSession session) =>
      System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(types,
        x => x.ConstructCorType(typeGenericArguments, methodGenericArguments, session, frame.GetCorAppDomain(), frame.GetCorModule())));

    /// <summary>The module that declares the runtime's type (a class's or struct's; an array's, pointer's or byref's element type's; the core library's for a primitive).</summary>
    [NotNull]
    public static ICorDebugModule GetCorTypeModule([NotNull] this ICorDebugType type, [NotNull] CorDebuggerSession session, [NotNull] ICorDebugAppDomain appDomain)
    {
      switch (type.Type())
      {
        case CorElementType.ELEMENT_TYPE_CLASS:
        case CorElementType.ELEMENT_TYPE_VALUETYPE:
          return type.GetClass().GetModule();
        case CorElementType.ELEMENT_TYPE_SZARRAY:
        case CorElementType.ELEMENT_TYPE_ARRAY:
        case CorElementType.ELEMENT_TYPE_PTR:
        case CorElementType.ELEMENT_TYPE_BYREF:
          type.GetFirstTypeParameter(out var element).AssertSucceeded("GetFirstTypeParameter");
          return element.GetCorTypeModule(session, appDomain);
        default:
          return session.AppDomainsManager.GetOrCreateAppDomainInfo(appDomain).CorLib?.Module
                 ?? throw new Mono.Debugging.Evaluation.EvaluatorException("The core library is not loaded");
      }
    }

    /// <summary>The class of the runtime's type: a class's or struct's own, a primitive's from the app domain's core library.</summary>
    [NotNull]
    public static ICorDebugClass GetCorTypeClass([NotNull] this ICorDebugType type, [NotNull] CorDebuggerSession session, [NotNull] ICorDebugAppDomain appDomain)
    {
      if (type.Type() is CorElementType.ELEMENT_TYPE_CLASS or CorElementType.ELEMENT_TYPE_VALUETYPE)
        return type.GetClass();
      var corLib = session.AppDomainsManager.GetOrCreateAppDomainInfo(appDomain).CorLib as CorAppDomainsInfo.CorModuleInfo
                   ?? throw new Mono.Debugging.Evaluation.EvaluatorException("The core library is not loaded");
      var name = CorElementTypeUtil.GetCorLibTypeName(type.Type());
      var typeInfo = (name == null ? null : corLib.Metadata?.MetadataAssembly.GetTypeInfoFromQualifiedName(name, true))
                     ?? throw new Mono.Debugging.Evaluation.EvaluatorException($"The core library has no type of {type.Type()}");
      return corLib.Module.GetClassFromToken(typeInfo.Token.Value);
    }

    /// <summary>Whether the function is an instance constructor (a call of it makes a new object).</summary>
    public static bool IsCtorCall([NotNull] this ICorDebugFunction function, [NotNull] CorDebuggerSession session) =>
      GetMethodInfo(function, session)?.Method is { Name: ".ctor", IsStatic: false };

    /// <summary>
    /// The metadata type of the runtime's type: a class or struct with its generic arguments, an
    /// array, a pointer or byref of its element type, a primitive as its core library type; null when
    /// a module's metadata cannot be read.
    /// </summary>
    [CanBeNull]
    public static IMetadataType GetMetadataType([NotNull] this ICorDebugType type, [NotNull] CorDebuggerSession session)
    {
      type.GetType(out var elementType).AssertSucceeded("GetType");
      switch (elementType)
      {
        case CorElementType.ELEMENT_TYPE_CLASS:
        case CorElementType.ELEMENT_TYPE_VALUETYPE:
          type.GetClass(out var @class).AssertSucceeded("GetClass");
          @class.GetModule(out var module).AssertSucceeded("GetModule");
          @class.GetToken(out var token).AssertSucceeded("GetToken");
          var typeInfo = session.AppDomainsManager.GetOrCreateModuleInfo(module).Metadata?.MetadataAssembly.GetTypeInfoFromToken(new JetBrains.Metadata.Access.MetadataToken(token));
          if (typeInfo == null)
            return null;
          type.EnumerateTypeParameters(out var parameters).AssertSucceeded("EnumerateTypeParameters");
          var arguments = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(parameters ?? new ICorDebugType[0], x => x.GetMetadataType(session)));
          return System.Array.IndexOf(arguments, null) >= 0 ? null : new JetBrains.Metadata.Reader.Impl.MetadataClassType(typeInfo, arguments);
        case CorElementType.ELEMENT_TYPE_SZARRAY:
        case CorElementType.ELEMENT_TYPE_ARRAY:
        case CorElementType.ELEMENT_TYPE_PTR:
        case CorElementType.ELEMENT_TYPE_BYREF:
          type.GetFirstTypeParameter(out var elementCorType).AssertSucceeded("GetFirstTypeParameter");
          var element = elementCorType.GetMetadataType(session);
          return element == null ? null : elementType switch
          {
            CorElementType.ELEMENT_TYPE_SZARRAY => new JetBrains.Metadata.Reader.Impl.MetadataArrayType(element, 1, true),
            CorElementType.ELEMENT_TYPE_ARRAY => new JetBrains.Metadata.Reader.Impl.MetadataArrayType(element, type.GetRank(), false),
            CorElementType.ELEMENT_TYPE_PTR => new JetBrains.Metadata.Reader.Impl.MetadataPointerType(element),
            _ => new JetBrains.Metadata.Reader.Impl.MetadataReferenceType(element)
          };
        default:
          var name = CorElementTypeUtil.GetCorLibTypeName(elementType);
          var corLib = Mono.Debugging.Utils.AppDomainsInfoUtil.GetCorLibModule(session.AppDomainsManager);
          return name == null ? null : corLib?.Metadata?.MetadataAssembly.GetTypeFromQualifiedName(name);
      }
    }
  }
}
