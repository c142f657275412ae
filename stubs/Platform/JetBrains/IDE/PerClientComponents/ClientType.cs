// Stand-in for the vendor platform's ClientType: who a client session of the IDE is for: its own user,
// a remote client that controls it or a remote guest.
namespace JetBrains.IDE.PerClientComponents
{
  public enum ClientType
  {
    Host,
    Controller,
    Guest
  }
}
