// Stand-in for the vendor platform's data pipes: IDataSignalController, a signal that its owner raises.
namespace JetBrains.Common.Util.DataPipes
{
  public interface IDataSignalController : IDataSignal
  {
    void Raise();
  }
}
