// Stand-in for the vendor platform's SequentialLifetimes: hands out nested lifetimes one after
// another; taking the next one terminates the one before.
namespace JetBrains.Lifetimes
{
  public class SequentialLifetimes
  {
    private readonly Lifetime myParent;
    private LifetimeDefinition myCurrent;

    public SequentialLifetimes(Lifetime parent)
    {
      myParent = parent;
    }

    public bool IsCurrentTerminated => myCurrent == null || !myCurrent.Lifetime.IsAlive;

    public void TerminateCurrent() => System.Threading.Interlocked.Exchange(ref myCurrent, null)?.Terminate();

    public Lifetime Next()
    {
      var next = myParent.CreateNested();
      var previous = System.Threading.Interlocked.Exchange(ref myCurrent, next);
      previous?.Terminate();
      return next.Lifetime;
    }

    /// <summary>Runs the action under the next lifetime.</summary>
    public void Next(System.Action<Lifetime> action) => action(Next());
  }
}
