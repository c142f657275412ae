// Stand-in for the vendor platform's data pipes: IAsyncDataControllerGroup, a group of asynchronous controllers whose values are published together.
namespace JetBrains.Common.Util.DataPipes
{
  public interface IAsyncDataControllerGroup
  {
  }
}
