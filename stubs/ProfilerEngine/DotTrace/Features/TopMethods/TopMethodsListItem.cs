// Stand-in for the profiling engine's item of the list of top methods: the method's type and name.
namespace JetBrains.DotTrace.Features.TopMethods
{
  public sealed class TopMethodsListItem
  {
    public TopMethodsListItem(string typeName, string methodName) { NamePair = new NamePair(typeName, methodName); }
    public NamePair NamePair { get; }
  }
}
