// Stand-in for the vendor platform's per-client helpers of editors: the value of the current client
// and the client an editor belongs to.
using JetBrains.Collections.Viewable;
using JetBrains.Rd;
using JetBrains.Util;

namespace JetBrains.TextControl.CodeWithMe
{
  public static class TextControlClientEx
  {
    public static readonly Key<ClientId> ClientIdKey = new Key<ClientId>("ClientId");

    public static T ForCurrentClient<T>(this IViewableMap<ClientId, T> valuesPerClient) where T : class =>
      valuesPerClient.TryGetValue(ClientId.Current, out var value) ? value : null;

    /// <summary>The client whose editor it is; the IDE's own user unless it was opened for another.</summary>
    public static ClientId GetClientId(this ITextControl textControl) => textControl.GetData(ClientIdKey) ?? ClientId.Host;
  }
}
