// Stand-in for the vendor platform's SolutionLoadTasksListenerExecutionStep: a step that a
// listener of solution loading yields, which the scheduler carries out before it asks for the
// next one.
using JetBrains.Application.Components;

namespace JetBrains.ProjectModel.Tasks.Listeners
{
  public abstract class SolutionLoadTasksListenerExecutionStep
  {
    public abstract void Execute();

    /// <summary>A step that goes on on the main thread, under the guard (the listeners run there already).</summary>
    public static readonly SolutionLoadTasksListenerExecutionStep YieldToMainThreadGuarded = new MainThreadGuarded();

    private sealed class MainThreadGuarded : SolutionLoadTasksListenerExecutionStep
    {
      public override void Execute() => JetBrains.Threading.JetDispatcher.CurrentDispatcher.CheckAccess();
    }

    /// <summary>A step that gets the lazy component's value, which is then its Result.</summary>
    public static LazyValueRequest<T> GetILazyValueRequest<T>(ILazy<T> lazy) => new LazyValueRequest<T>(lazy);

    public sealed class LazyValueRequest<T> : SolutionLoadTasksListenerExecutionStep
    {
      private readonly ILazy<T> myLazy;
      public LazyValueRequest(ILazy<T> lazy) { myLazy = lazy; }
      public T Result { get; private set; }
      public override void Execute() => Result = myLazy.Value;
    }
  }
}
