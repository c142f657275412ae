// Stand-in for the vendor platform's IQualifiableReference: a reference that may have a qualifier
// (a.B), which the code model resolves first.
namespace JetBrains.MelbeTra.Psi.Resolve
{
  public interface IQualifiableReference : IReference
  {
    bool IsQualified { get; }
    IQualifier GetQualifier();
  }
}
