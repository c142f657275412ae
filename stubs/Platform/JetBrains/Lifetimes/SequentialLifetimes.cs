// Stand-in for the vendor platform's SequentialLifetimes: at most one nested lifetime alive at a
// time; asking for the next ends the current one.
namespace JetBrains.Lifetimes
{
  public class SequentialLifetimes
  {
    private readonly Lifetime myParent;
    private LifetimeDefinition myCurrent;

    public SequentialLifetimes(Lifetime parent) => myParent = parent;

    public Lifetime Next()
    {
      myCurrent?.Terminate();
      myCurrent = new LifetimeDefinition(myParent);
      return myCurrent.Lifetime;
    }

  }
}
