// Stand-in for the vendor platform's ChangeMap: the change that each model made.
namespace JetBrains.Application.changes
{
  public sealed class ChangeMap
  {
    private readonly object mySource;
    private readonly object myChange;

    public ChangeMap(object source, object change)
    {
      mySource = source;
      myChange = change;
    }

    /// <summary>The change of the type that the source made; null if it made none.</summary>
    public T GetChange<T>(object changeSource) where T : class => Equals(changeSource, mySource) ? myChange as T : null;
  }
}
