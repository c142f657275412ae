// Stand-in for the vendor platform's ShellLifetimes: work started under a lifetime, on the shell's
// main thread (whose awaits come back to it) or in the background, under the read lock where
// asked; a terminated lifetime cancels work not yet started.
using System;
using System.Threading.Tasks;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Resources.Shell
{
  public static class ShellLifetimes
  {
    /// <summary>Runs the work on the thread pool; it is cancelled (not started) once the lifetime has ended.</summary>
    public static Task StartBackgroundAsync(Lifetime lifetime, Func<Task> action) => Task.Run(action, lifetime);

    public static Task<T> StartMainReadAsync<T>(Lifetime lifetime, Func<Task<T>> action) => lifetime.Start(ShellLocks.MainThreadScheduler, action).Unwrap();

    public static Task StartMainReadAsync(Lifetime lifetime, Func<Task> action) => lifetime.Start(ShellLocks.MainThreadScheduler, action).Unwrap();

    /// <summary>Runs the action on the main thread, outside the reentrancy guard's checks.</summary>
    public static Task StartMainUnguarded(Lifetime lifetime, Func<Task> action) => lifetime.Start(ShellLocks.MainThreadScheduler, action).Unwrap();

    public static Task StartMainRead(this Lifetime lifetime, Func<Task> action) => lifetime.Start(ShellLocks.MainThreadScheduler, action).Unwrap();

    /// <summary>Runs the action on the main thread, under the read lock.</summary>
    public static Task StartMainRead(this Lifetime lifetime, Action action) => lifetime.Start(ShellLocks.MainThreadScheduler, () =>
    {
      using (ReadLockCookie.Create()) action();
    });

    public static Task<T> StartBackgroundAsync<T>(this Lifetime lifetime, Func<Task<T>> action) => Task.Run(action, lifetime);

    /// <summary>Runs the work on the main thread, under the write lock, and completes when the task it returns does.</summary>
    public static Task<T> StartMainWriteAsync<T>(Lifetime lifetime, Func<Task<T>> action) => lifetime.Start(ShellLocks.MainThreadScheduler, () =>
    {
      using (WriteLockCookie.Create()) return action();
    }).Unwrap();

    public static Task<T> StartBackground<T>(this Lifetime lifetime, Func<T> action) => lifetime.Start(TaskScheduler.Default, action);

    /// <summary>The function's result, computed in the background under the read lock while the lifetime lasts.</summary>
    public static Task<T> StartBackgroundRead<T>(Lifetime lifetime, Func<T> action) => lifetime.Start(TaskScheduler.Default, () =>
    {
      using (ReadLockCookie.Create()) return action();
    });

    /// <summary>The function's result, computed on the main thread while the lifetime lasts.</summary>
    public static Task<T> StartMainRead<T>(Lifetime lifetime, Func<T> action) => lifetime.Start(ShellLocks.MainThreadScheduler, action);

    public static Task StartBackgroundRead(Lifetime lifetime, Action action) => lifetime.Start(TaskScheduler.Default, () =>
    {
      using (ReadLockCookie.Create()) action();
    });

    public static Task<T> StartReadActionAsync<T>(Lifetime lifetime, Func<T> action) => lifetime.Start(TaskScheduler.Default, () =>
    {
      using (ReadLockCookie.Create()) return action();
    });

    /// <summary>Runs the function under the read lock on the scheduler, while the lifetime lasts.</summary>
    public static Task<T> StartReadActionAsync<T>(Lifetime lifetime, Func<T> action, TaskScheduler scheduler) => lifetime.Start(scheduler, () =>
    {
      using (ReadLockCookie.Create()) return action();
    });

    /// <summary>Runs the function in the background under the read lock; the lifetime's end interrupts it.</summary>
    public static Task<T> StartBackgroundInterruptableRead<T>(this Lifetime lifetime, Func<T> action) => lifetime.Start(TaskScheduler.Default, () =>
    {
      using (ReadLockCookie.Create())
      using (JetBrains.Application.Interruption.Interruption.Use(() => !lifetime.IsAlive)) return action();
    });

    /// <summary>Runs the action in the background under the read lock; the lifetime's end interrupts it.</summary>
    public static Task StartBackgroundInterruptableRead(Lifetime lifetime, Action action) =>
      StartBackgroundInterruptableRead(lifetime, () => { action(); return true; });

    /// <summary>The same; whether to try again after an interruption (the stand-in's reads are not interrupted by writes).</summary>
    public static Task<T> StartBackgroundInterruptableRead<T>(Lifetime lifetime, Func<T> action, bool retryOnInterruption) =>
      StartBackgroundInterruptableRead(lifetime, action);

    public static Task StartBackgroundInterruptableRead(Lifetime lifetime, Action action, bool retryOnInterruption) =>
      StartBackgroundInterruptableRead(lifetime, () => { action(); return true; });

    public static Task StartReadActionAsync(Lifetime lifetime, Action action) => StartBackgroundRead(lifetime, action);

    /// <summary>
    /// Reads the code under the read lock, then carries out on the main thread the write action the
    /// read chose (if any), while the lifetime lasts.
    /// </summary>
    public static Task StartReadAndMainThreadActionAsync(Lifetime lifetime, Func<ReadAndMainThreadActionScope, ReadAndMainThreadActionScope.Next> read) =>
      StartReadActionAsync(lifetime, () => read(new ReadAndMainThreadActionScope()))
        .ContinueWith(task => task.Result.Action == null ? Task.CompletedTask : lifetime.StartMainRead(task.Result.Action), TaskScheduler.Default).Unwrap();
  }
}
