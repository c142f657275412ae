// Stand-in for the vendor platform's SimpleTaskExecutor: runs the tasks of a change at once, with no
// progress shown.
namespace JetBrains.Application.Progress
{
  public sealed class SimpleTaskExecutor
  {
    public static readonly SimpleTaskExecutor Instance = new SimpleTaskExecutor();

    private SimpleTaskExecutor() { }

    /// <summary>While the cookie lives, a read that the indicator's cancelling interrupts ends the task (the stand-in's reads are not interrupted).</summary>
    public static System.IDisposable PushProgressCanceledInterruptableCookie(IProgressIndicator progress) => new JetBrains.Lifetimes.LifetimeDefinition();
  }
}
