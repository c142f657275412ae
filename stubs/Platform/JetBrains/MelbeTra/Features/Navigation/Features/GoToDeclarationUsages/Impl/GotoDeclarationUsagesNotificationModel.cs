// Stand-in for the vendor platform's GotoDeclarationUsagesNotificationModel: the context
// notification of a go-to-declaration-or-usages session while its finder runs.
using JetBrains.Application.ContextNotifications;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Features.Navigation.Features.GoToDeclarationUsages.Impl
{
  public class GotoDeclarationUsagesNotificationModel : ContextNotificationModel
  {
    public GotoDeclarationUsagesNotificationModel(LifetimeDefinition lifetimeDefinition, IThreading threading, GotoDeclarationUsagesSession session, string title)
      : base(lifetimeDefinition, threading)
    {
      Session = session;
      myTitle = title;
    }

    private readonly string myTitle;

    public GotoDeclarationUsagesSession Session { get; }

    public override string Title => myTitle;
  }
}
