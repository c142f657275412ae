// Stand-in for the vendor platform's IField: a field member of a type, as the code model declares it.
namespace JetBrains.MelbeTra.Psi
{
  public interface IField : ITypeMember
  {
  }
}
