// Stand-in for the vendor platform's OverridableMemberInstance: an overridable member as a type sees it.
namespace JetBrains.MelbeTra.Psi
{
  public class OverridableMemberInstance
  {
    public OverridableMemberInstance(IOverridableMember member) { Member = member; }

    public IOverridableMember Member { get; }
  }
}
