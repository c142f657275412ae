// Stand-in for the vendor platform's ITypesRegistrar: registers the serializers of a polymorphic
// type that a reader meets for the first time.
namespace JetBrains.Rd
{
  public interface ITypesRegistrar
  {
    void TryRegister(long typeId, ISerializers serializers);
  }
}
