// Stand-in for the vendor platform's binding of an off-screen application's protocol models: a
// model is bound at the top of a protocol under the link that the IDE gave for it, so that the
// IDE's side of the same link finds it.
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;

namespace JetBrains.UI.Avalonia.Ide.Application.Rider
{
  public static class ProtocolModelBindingEx
  {
    public static void BindProtocolModel(this RdExtBase model, IProtocol protocol, string link, Lifetime lifetime)
    {
      model.Identify(protocol.Identities, protocol.Identities.Mix(RdId.Root, link));
      model.BindTopLevel(lifetime, protocol, link);
    }
  }
}
