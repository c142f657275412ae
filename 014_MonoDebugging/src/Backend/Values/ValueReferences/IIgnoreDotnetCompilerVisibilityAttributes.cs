namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>A reference whose value is shown whatever visibility attributes the compiler put on its member (a primary constructor's parameter).</summary>
  public interface IIgnoreDotnetCompilerVisibilityAttributes
  {
  }
}
