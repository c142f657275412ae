// Stand-in for the vendor platform's IOverridableMember: a member that others can override or implement.
namespace JetBrains.MelbeTra.Psi
{
  public interface IOverridableMember : ITypeMember, IClrDeclaredElement
  {
  }
}
