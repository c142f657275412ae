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
      ((TypeSystem.CorTypeUniverse)session.TypeUniverse).GetCorType(session.AppDomainsManager.GetOrCreateAppDomainInfo(appDomain),
        Mono.Debugging.MetadataLite.JetMetadataLite.JetMetadataToLite.ToLite(type));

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
