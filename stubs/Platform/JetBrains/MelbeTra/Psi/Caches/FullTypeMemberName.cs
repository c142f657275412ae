// Stand-in for the vendor platform's name of a type's member as the code-model caches keep it.
namespace JetBrains.MelbeTra.Psi.Caches
{
  public sealed record FullTypeMemberName(string TypeName, string MemberName);
}
