// Stand-in for the vendor platform's entry of a base type (an interface or the base class) in a member-moving refactoring's model.
namespace JetBrains.MelbeTra.Refactorings.MoveMembers.Common
{
  public interface IBaseTypeInfoBase : IMemberInfoBase
  {
  }
}
