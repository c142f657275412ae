// Stand-in for the vendor platform's entry of a member in a member-moving refactoring's model.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Refactorings.MoveMembers.Common
{
  public class MovedMemberInfo : IMemberInfoBase
  {
    public MovedMemberInfo(ITypeMember member) { DeclaredElement = member; }

    public IDeclaredElement DeclaredElement { get; }
    public bool Included { get; set; }
    /// <summary>Brings the form the member moves in in line with its inclusion (the stand-in's model holds no such form).</summary>
    public void UpdateType()
    {
    }
  }
}
