// Stand-in for the vendor platform's ChangeEventArgs: the changes that the change manager hands on.
namespace JetBrains.Application.changes
{
  public sealed class ChangeEventArgs
  {
    public ChangeEventArgs(ChangeMap changeMap) { ChangeMap = changeMap; }

    public ChangeMap ChangeMap { get; }
  }
}
