/*
 * Shows constructors and type initializers in a call stack as the resolved type name with a new or
 * static modifier. The Creator picks methods purely by metadata name. The presenter fills a
 * complete signature when the constructor stands alone, and writes only the declaring type when it
 * comes last. It refuses the first and middle positions and offers no next presenter.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils.CodeTextWriter;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.Presenters
{
  /// <summary>
  /// A <seealso cref="MethodPresenterBase"/> for a constructors:<br/>
  /// * ctor: printed as new Foo&lt;T&gt;(...) with Foo's type arguments resolved precisely<br/>
  /// * cctor: printed as static Foo&lt;T&gt;(...) with Foo's type arguments resolved precisely
  /// </summary>
  internal class ConstructorPresenter : MethodPresenterBase
  {
    public ConstructorPresenter([NotNull] MethodPresentingContext context) : base(context)
    {
    }

    public override void PresentAsSingle([NotNull] MethodSignatureBuilder builder)
    {
      var methodMetadata = PresentingContext.PresentedMethod;
      var declaringTypeMetadata = methodMetadata.DeclaringType;
      // The declaring type is resolved through the context, so generic arguments come out
      // concrete. Its rendered C# text becomes the method name part, so the entry reads as the
      // type name rather than .ctor.
      var structuredType = PresentingContext.ResolveType(declaringTypeMetadata, false);
      builder
        .WithParameters(PresentingContext.ResolveParameters(methodMetadata.Parameters))
        .WithMethodNamePart(structuredType.RenderToCSharp(true))
        .WithNamespace(declaringTypeMetadata?.NamespaceName)
        .AddModifier(methodMetadata.IsStatic ? Modifier.Static : Modifier.New);
    }

    public override void PresentAsFirst(MethodSignatureBuilder builder)
    {
      // Throws because a constructor entry may appear only as single or last.
      throw new InvalidOperationException("Constructor should not be first");
    }

    public override void PresentAsMiddle(MethodSignatureBuilder builder)
    {
      throw new InvalidOperationException("Constructor should not be in the middle");
    }

    public override void PresentAsLast(MethodSignatureBuilder builder)
    {
      // In the last position only the resolved declaring type is written.
      builder.WithDeclaringType(PresentingContext.ResolveDeclaringType(true));
    }

    /// <summary>
    /// Null means no further presenter follows a constructor.
    /// </summary>
    public override IMethodPresenter GetNext() => null;

    [DebuggerSessionComponent(typeof(CorDebuggerType))]
    public class Creator : IMethodPresenterCreator, IOrdered
    {
      public int Priority => 1;

      public IMethodPresenter TryCreate([NotNull] MethodPresentingContext context, [NotNull] CorMethodPresenterFactory factory)
      {
        var methodName = context.PresentedMethod.Name;
        // Only the exact metadata names .ctor and .cctor match; any other name returns null.
        if (methodName is not (".ctor" or ".cctor"))
          return null;

        return new ConstructorPresenter(context);
      }
    }
  }
}
