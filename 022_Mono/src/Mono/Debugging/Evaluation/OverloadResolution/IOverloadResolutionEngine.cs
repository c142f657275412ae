/*
 * Chooses among candidate methods, given explicit type arguments and argument info, and reports
 * the outcome as a ResolutionResult.
 */
namespace Mono.Debugging.Evaluation.OverloadResolution
{
  public interface IOverloadResolutionEngine<TType, TMethod>
  {
    ResolutionResult<TType, TMethod> Resolve(
      ResolutionMethodInfo<TType, TMethod>[] candidates,
      TType[] typeArgs,
      ResolutionArgumentInfo<TType>[] argumentTypes);
  }
}
