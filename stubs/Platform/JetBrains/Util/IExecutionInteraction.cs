// Stand-in for the vendor platform's IExecutionInteraction: the processes an interaction context runs.
namespace JetBrains.Util
{
  public interface IExecutionInteraction
  {
  }
}
