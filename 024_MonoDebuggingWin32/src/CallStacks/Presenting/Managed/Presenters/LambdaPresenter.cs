/*
 * Shows a compiler-generated lambda method under a readable lambda name and links it to its owner
 * method. The nested Creator returns a LambdaPresenter only when the trait factory finds a Lambda
 * trait; if the options ask for raw lambdas, it returns a raw basic presenter instead. GetNext
 * asks the presenter factory for a presenter of the owner method, so a chain runs from the lambda
 * to its owner. Each presenter in the chain fills the builder according to its position: first,
 * middle, last or single.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Win32.MethodSemantics.Traits;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.Presenters
{
  internal class LambdaPresenter : MethodPresenterBase
  {
    private readonly CorMethodPresenterFactory myFactory;
    private readonly Lambda myTrait;

    public LambdaPresenter(MethodPresentingContext context, Lambda trait, CorMethodPresenterFactory factory)
      : base(context)
    {
      myTrait = trait;
      myFactory = factory;
    }

    /// <summary>
    /// As the first entry, the lambda adds its name, return value and parameters. The declaring
    /// type is added only in the single and last positions.
    /// </summary>
    public override void PresentAsFirst(MethodSignatureBuilder builder)
    {
      builder
        .WithMethodNamePart(GetLambdaName())
        .WithReturnValue(PresentingContext.ResolveReturnValue(PresentingContext.PresentedMethod.ReturnValue))
        .WithParameters(PresentingContext.ResolveParameters(PresentingContext.PresentedMethod.Parameters));
    }

    /// <summary>
    /// Single position means full signature plus the declaring type.
    /// </summary>
    public override void PresentAsSingle(MethodSignatureBuilder builder)
    {
      PresentAsFirst(builder);
      builder.WithDeclaringType(PresentingContext.ResolveDeclaringType(true));
    }

    /// <summary>
    /// A middle entry adds only the name part.
    /// </summary>
    public override void PresentAsMiddle(MethodSignatureBuilder builder)
    {
      builder.WithMethodNamePart(GetLambdaName());
    }

    /// <summary>
    /// The last entry adds the name and the declaring type.
    /// </summary>
    public override void PresentAsLast(MethodSignatureBuilder builder)
    {
      builder.WithMethodNamePart(GetLambdaName());
      builder.WithDeclaringType(PresentingContext.ResolveDeclaringType(true));
    }

    /// <summary>
    /// With no owner method, the chain ends here.
    /// </summary>
    public override IMethodPresenter GetNext()
    {
      var ownerMethod = myTrait.GetOwnerMethod();
      if (ownerMethod == null)
        return null;
      // The current type resolver is passed on unchanged; LocalFunctionPresenter, by contrast,
      // wraps it.
      return myFactory.CreatePresenter(PresentingContext.With(ownerMethod, PresentingContext.TypeResolver));
    }

    [NotNull]
    private string GetLambdaName()
    {
      // A null or zero ordinal gives plain "lambda". For example, ordinal 2 gives "lambda_2".
      if (myTrait.Ordinal != null && myTrait.Ordinal != 0)
        return "lambda_{0}".FormatWith(myTrait.Ordinal.Value);
      return "lambda";
    }

    [DebuggerSessionComponent(typeof(CorDebuggerType))]
    public class Creator : IMethodPresenterCreator, IOrdered
    {
      private readonly CorMethodTraitFactory myTraitFactory;

      public Creator([NotNull] CorMethodTraitFactory traitFactory)
      {
        myTraitFactory = traitFactory;
      }

      /// <summary>
      /// All three Creator classes shown use priority 1.
      /// </summary>
      public int Priority => 1;

      [SuppressMessage("MelbeTra", "SwitchStatementMissingSomeCases")]
      public IMethodPresenter TryCreate(MethodPresentingContext context, CorMethodPresenterFactory factory)
      {
        // Returns null when the method has no Lambda trait.
        if (!myTraitFactory.TryGetTrait(context.PresentedMethod, out Lambda? trait))
          return null;

        // Raw mode skips lambda naming and shows the method through a raw basic presenter.
        if (context.Options.Lambda == MethodPresentationMode.Raw)
        {
          return new BasicMethodPresenter(context, MethodPresentationMode.Raw);
        }

        return new LambdaPresenter(context, trait, factory);
      }
    }
  }
}
