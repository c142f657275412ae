// Stand-in for the vendor platform's IProperty: a property member of a type, as the code model declares it.
namespace JetBrains.MelbeTra.Psi
{
  public interface IProperty : ITypeMember
  {
  }
}
