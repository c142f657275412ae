// Stand-in for the vendor platform's IconHostBase: turns the backend's icon ids into the protocol's
// icon models that the IDE draws.
using JetBrains.Application.Threading;
using JetBrains.Rd;
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;

namespace JetBrains.IDE.UI
{
  public abstract class IconHostBase : IIconHost
  {
    protected IconHostBase(IShellLocks shellLocks, IProtocol protocol)
    {
      ShellLocks = shellLocks;
      Protocol = protocol;
    }

    protected IShellLocks ShellLocks { get; }
    protected IProtocol Protocol { get; }

    public abstract IconModel Transform(IconId iconId);

    /// <summary>The backend's icon id of an icon model, null for a model that no id was turned into.</summary>
    public virtual IconId UnTransform(IconModel icon) => null;
  }
}
