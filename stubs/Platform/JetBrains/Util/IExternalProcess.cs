// Stand-in for the vendor platform's IExternalProcess: a process that an interaction context runs.
namespace JetBrains.Util
{
  public interface IExternalProcess
  {
    void Start();
  }
}
