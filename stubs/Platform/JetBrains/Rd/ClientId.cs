// Stand-in for the vendor platform's ClientId: the client (a user of the IDE) on whose behalf the
// current code runs; the IDE's own user unless set.
using System.Threading;

namespace JetBrains.Rd
{
  public sealed class ClientId
  {
    private static readonly AsyncLocal<ClientId> ourCurrent = new AsyncLocal<ClientId>();

    public ClientId(string value) { Value = value; }

    public static readonly ClientId Host = new ClientId("Host");
    public static ClientId Current => ourCurrent.Value ?? Host;
    public string Value { get; }
    public override bool Equals(object obj) => obj is ClientId other && other.Value == Value;
    public override int GetHashCode() => Value.GetHashCode();
    public override string ToString() => Value;
  }
}
