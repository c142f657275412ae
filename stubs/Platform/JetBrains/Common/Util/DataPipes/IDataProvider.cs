// Stand-in for the vendor platform's data pipes: IDataProvider, a value that its subscribers get
// now (when it has one) and after each change.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public interface IDataProvider<out T> : IDataNotifier<T>
  {
    T Value { get; }
    bool HasValue { get; }
  }

  /// <summary>Tells its subscribers the current value and each change.</summary>
  public interface IDataNotifier<out T>
  {
    void Subscribe(Lifetime lifetime, Action<T> handler);
  }

  /// <summary>The writable side of a data provider.</summary>
  public interface IDataController<T> : IDataProvider<T>
  {
    new T Value { get; set; }
  }

  /// <summary>Where values are pushed to.</summary>
  public interface IDataSink<in T>
  {
    void Put(T value);
  }

  public interface IAsyncDataProvider<out T> : IDataProvider<T>
  {
  }

  public interface IAsyncDataController<T> : IDataController<T>, IAsyncDataProvider<T>
  {
  }

  /// <summary>A group of asynchronous controllers whose values are published together.</summary>
  public interface IAsyncDataControllerGroup
  {
  }
}
