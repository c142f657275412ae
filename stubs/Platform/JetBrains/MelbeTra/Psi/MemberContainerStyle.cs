// Stand-in for the vendor platform's MemberContainerStyle: how the container of a member is shown.
namespace JetBrains.MelbeTra.Psi
{
  public enum MemberContainerStyle
  {
    None,
    QualifiedStyle
  }
}
