// Stand-in for the vendor platform's FindResultOverridableMember: a member that a search for overrides found.
namespace JetBrains.MelbeTra.Psi.Search
{
  public class FindResultOverridableMember : FindResult
  {
    public FindResultOverridableMember(IOverridableMember overridableMember) { OverridableMember = overridableMember; }

    public IOverridableMember OverridableMember { get; }
  }
}
