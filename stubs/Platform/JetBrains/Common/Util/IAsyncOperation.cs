// Stand-in for the vendor platform's IAsyncOperation: a long operation that a progress presenter
// may show.
namespace JetBrains.Common.Util
{
  public interface IAsyncOperation
  {
  }
}
