// Stand-in for the vendor platform's IChatToolWindowHost: the AI assistant's chat window that the
// backend's actions show and send messages to.
using System;
using JetBrains.Application.DataContext;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.AI
{
  public interface IChatToolWindowHost
  {
    IconId ContextMenuIconId { get; }
    bool IsReady { get; }
    void Show();
    void CreateNewSession(string initialMessage, bool forceNewChat);
    void ShowAndStartNewSession(Type source, IDataContext dataContext, ChatMessageParameters messageParameters, bool sendImmediately = true);
  }
}
