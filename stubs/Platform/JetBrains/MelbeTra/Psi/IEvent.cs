// Stand-in for the vendor platform's IEvent: an event member of a type, as the code model declares it.
namespace JetBrains.MelbeTra.Psi
{
  public interface IEvent : ITypeMember
  {
  }
}
