// Stand-in for the profiling engine's name of a method: its type's and its own.
namespace JetBrains.DotTrace.Features.TopMethods
{
  public sealed record NamePair(string TypeName, string MethodName)
  {
    public override string ToString() => TypeName + "." + MethodName;
  }
}
