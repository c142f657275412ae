// Stand-in for the vendor platform's EvaluatedAction: an action as its update found it in a data context: whether it
// is available, its text and icon, and its execution there.
using System;
using JetBrains.UI.Icons;

namespace JetBrains.Application.UI.ActionsRevised.Handlers
{
  public sealed class EvaluatedAction
  {
    private readonly Action myExecute;

    public EvaluatedAction(bool isAvailable, string text, IconId icon, Action execute)
    {
      IsAvailable = isAvailable;
      Text = text;
      Icon = icon;
      myExecute = execute;
    }

    public bool IsAvailable { get; }
    public string Text { get; }
    public IconId Icon { get; }
    public void Execute() => myExecute();
  }
}
