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
    /// <summary>The client of the IDE's own user, on this machine.</summary>
    public static ClientId LocalId => Host;
    public string Value { get; }

    /// <summary>Runs the code until the cookie is disposed on behalf of the given client.</summary>
    public static System.IDisposable CreateCookie(ClientId clientId)
    {
      var previous = ourCurrent.Value;
      ourCurrent.Value = clientId;
      return new Cookie(() => ourCurrent.Value = previous);
    }

    private sealed class Cookie : System.IDisposable
    {
      private readonly System.Action myRestore;
      public Cookie(System.Action restore) { myRestore = restore; }
      public void Dispose() => myRestore();
    }
    public override bool Equals(object obj) => obj is ClientId other && other.Value == Value;
    public override int GetHashCode() => Value.GetHashCode();
    public override string ToString() => Value;
  }
}
