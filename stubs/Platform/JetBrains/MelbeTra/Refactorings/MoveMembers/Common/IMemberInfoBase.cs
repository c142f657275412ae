// Stand-in for the vendor platform's entry of a member-moving refactoring's model: a member or base type, and whether it moves.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Refactorings.MoveMembers.Common
{
  public interface IMemberInfoBase
  {
    IDeclaredElement DeclaredElement { get; }
    bool Included { get; set; }
  }
}
