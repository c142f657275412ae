// Stand-in for the vendor platform's TVoid: the value of a data pipe that carries no data, only
// the fact that something changed.
namespace JetBrains.Common.Util
{
  public sealed class TVoid
  {
    private TVoid() { }
    public static readonly TVoid Instance = new TVoid();
  }
}
