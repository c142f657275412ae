// Stand-in for the vendor platform's signal type as the external-process connections name it: a
// signal that can be fired and advised (the viewable Signal<T> is one).
namespace JetBrains.Platform.RdFramework.ExternalProcess
{
  public interface ISignal<T> : JetBrains.Collections.Viewable.ISignal<T>
  {
  }
}
