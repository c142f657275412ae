/*
 * Shows a compiler-generated local function under its declared name, with its own generic
 * arguments and parameters, and links it to its owner method. The nested Creator chooses it when a
 * LocalFunction trait exists, unless the options ask for raw local functions. GetNext stops when
 * there is no owner, or when the owner is a top-level entry point or a compiler-generated Main.
 * Otherwise it hands the owner to the presenter factory together with a ForOwnerTypeResolver
 * layered over the current resolver.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using Mono.Debugging.Autofac;
using Mono.Debugging.Win32.CallStacks.Presenting.Managed.TypeResolvers;
using Mono.Debugging.Win32.MethodSemantics.Traits;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.Presenters
{
  internal class LocalFunctionPresenter : MethodPresenterBase
  {
    private readonly CorMethodPresenterFactory myFactory;
    private readonly LocalFunction myTrait;

    public LocalFunctionPresenter(MethodPresentingContext context, LocalFunction trait, CorMethodPresenterFactory factory)
      : base(context)
    {
      myTrait = trait;
      myFactory = factory;
    }

    /// <summary>
    /// Generic arguments and parameters come from the trait's own lists, not the generated method's
    /// full lists. The return value comes from the presented method.
    /// </summary>
    public override void PresentAsFirst(MethodSignatureBuilder builder)
    {
      builder
        .WithMethodNamePart(myTrait.Name)
        .WithMethodGenericArguments(PresentingContext.ResolveGenericArguments(myTrait.GetOwnTypeParameters()))
        .WithReturnValue(PresentingContext.ResolveReturnValue(PresentingContext.PresentedMethod.ReturnValue))
        .WithParameters(PresentingContext.ResolveParameters(myTrait.GetOwnParameters()));
    }

    public override void PresentAsSingle(MethodSignatureBuilder builder)
    {
      PresentAsFirst(builder);
      builder.WithDeclaringType(PresentingContext.ResolveDeclaringType(true));
    }

    /// <summary>
    /// A middle entry adds only the local function's name.
    /// </summary>
    public override void PresentAsMiddle(MethodSignatureBuilder builder)
    {
      builder.WithMethodNamePart(myTrait.Name);
    }

    /// <summary>
    /// The last entry adds the name and the declaring type.
    /// </summary>
    public override void PresentAsLast(MethodSignatureBuilder builder)
    {
      builder.WithMethodNamePart(myTrait.Name);
      builder.WithDeclaringType(PresentingContext.ResolveDeclaringType(true));
    }

    /// <summary>
    /// Returns null in three cases: no owner, an owner that is a top-level entry point, or an owner
    /// that is a compiler-generated Main.
    /// </summary>
    public override IMethodPresenter GetNext()
    {
      var ownerMethod = myTrait.GetOwnerMethod();
      if (ownerMethod == null)
        return null;

      // These owners end the chain, so they never appear as a further part of the name.
      if (ownerMethod.IsTopLevelEntryPoint() || ownerMethod.IsCompilerGeneratedMain())
        return null;

      // Before the owner is presented, the current resolver is wrapped together with both the
      // local function and its owner.
      var typeResolver = new ForOwnerTypeResolver(PresentingContext.PresentedMethod, ownerMethod, PresentingContext.TypeResolver);
      return myFactory.CreatePresenter(PresentingContext.With(ownerMethod, typeResolver));
    }

    [DebuggerSessionComponent(typeof(CorDebuggerType))]
    public class Creator : IMethodPresenterCreator, IOrdered
    {
      private readonly CorMethodTraitFactory myTraitFactory;

      public Creator([NotNull] CorMethodTraitFactory traitFactory)
      {
        myTraitFactory = traitFactory;
      }

      public int Priority => 1;

      [SuppressMessage("MelbeTra", "SwitchStatementMissingSomeCases")]
      public IMethodPresenter TryCreate(MethodPresentingContext context, CorMethodPresenterFactory factory)
      {
        // Returns null when the method has no LocalFunction trait.
        if (!myTraitFactory.TryGetTrait(context.PresentedMethod, out LocalFunction? trait))
          return null;

        // Raw mode shows the generated method itself through a raw basic presenter.
        if (context.Options.LocalFunction == MethodPresentationMode.Raw)
        {
          return new BasicMethodPresenter(context, MethodPresentationMode.Raw);
        }

        return new LocalFunctionPresenter(context, trait, factory);
      }
    }
  }
}
