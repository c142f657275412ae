// Stand-in for the vendor IDE's code model: the module context that code-model reads resolve
// references in, set for as long as the cookie is not disposed.
using System;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.MelbeTra.Psi
{
  public sealed class CompilationContextCookie : IDisposable
  {
    [ThreadStatic] private static IModuleReferenceResolveContext ourContext;
    private readonly IModuleReferenceResolveContext myPrevious;

    private CompilationContextCookie(IModuleReferenceResolveContext context)
    {
      myPrevious = ourContext;
      ourContext = context;
    }

    public static IDisposable GetOrCreate(IModuleReferenceResolveContext context) => new CompilationContextCookie(context);

    /// <summary>Sets the universal context, unless a context is already set.</summary>
    public static IDisposable GetExplicitUniversalContextIfNotSet() =>
      ourContext == null ? new CompilationContextCookie(UniversalModuleReferenceContext.Instance) : new CompilationContextCookie(ourContext);
    /// <summary>Sets the context even where one is set already, until the cookie is disposed.</summary>
    public static IDisposable OverrideOrCreate(IModuleReferenceResolveContext context) => new CompilationContextCookie(context);

    /// <summary>The context set now; the universal one where none is.</summary>
    public static IModuleReferenceResolveContext GetContext() => ourContext ?? UniversalModuleReferenceContext.Instance;

    public void Dispose() => ourContext = myPrevious;
  }
}
