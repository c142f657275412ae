// Stand-in for the profiling engine's remoting helpers: with no remote process here, a pipeline's
// inputs are passed as they are and it is built in this process.
using System;
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.Common.Util.Remoting
{
  public static class RemotableEx
  {
    public static RemoteComm GetComm(this IRemotablePair<DataPipeLifetime> pipeLifetime) => new RemoteComm();

    public static IRemotableReference<IDataProvider<T>> SwitchRemoteToMainThreadIfPossible<T>(this IDataProvider<T> source, RemoteComm comm) =>
      new LocalReference<IDataProvider<T>>(source);

    public static IRemotableReference<TOutput> BuildLocalOrRemote<TInput, TOutput>(this TInput input, RemoteComm comm, Func<TInput, TOutput> build) =>
      new LocalReference<TOutput>(build(input));

    public static IRemotableReference<TResult> Apply<T, TResult>(this IRemotableReference<T> reference, Func<T, TResult> apply) =>
      new LocalReference<TResult>(apply(reference.Value));

    private sealed class LocalReference<T> : IRemotableReference<T>
    {
      public LocalReference(T value) { Value = value; }
      public T Value { get; }
    }
  }
}
