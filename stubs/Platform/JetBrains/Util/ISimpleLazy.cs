// Stand-in for the vendor platform's ISimpleLazy: a value made when it is first read.
namespace JetBrains.Util
{
  public interface ISimpleLazy<out T>
  {
    T Value { get; }
  }
}
