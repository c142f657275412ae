// Stand-in for the vendor platform's data pipes: the plain data controller and its factories.
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public static class DataProviders
  {
    public static IDataController<T> Create<T>(T value) => new DataController<T>(value);

    public static IDataController<T> CreateWithoutValue<T>() => new DataController<T>();

    public static IDataProvider<T> Null<T>() where T : class => new DataController<T>(null);

    public static IDataSignalController CreateSignal() => new DataSignal();

    public static IAsyncDataController<T> CreateAsync<T>(T value, IAsyncDataControllerGroup group = null) => new DataController<T>(value);
  }
}
