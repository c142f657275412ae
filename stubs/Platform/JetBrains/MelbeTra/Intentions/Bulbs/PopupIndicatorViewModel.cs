// Stand-in for the vendor platform's PopupIndicatorViewModel: the view model of a popup that offers
// an action (an import) at the caret. It lives while its lifetime's definition does; cancelling the
// popup ends it.
using System;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Intentions.Bulbs
{
  public class PopupIndicatorViewModel
  {
    public PopupIndicatorViewModel(LifetimeDefinition lifetimeDefinition, BulbIndicatorContext indicatorContext, string text)
    {
      LifetimeDefinition = lifetimeDefinition;
      IndicatorContext = indicatorContext;
      Text = text;
    }

    public LifetimeDefinition LifetimeDefinition { get; }
    public BulbIndicatorContext IndicatorContext { get; }
    public string Text { get; }
    /// <summary>Fired before the popup's action runs.</summary>
    public ISimpleSignal OnBeforeExecute { get; } = new SimpleSignal("PopupIndicatorViewModel.OnBeforeExecute");

    public void OnCancelPopup(object sender, EventArgs args) => LifetimeDefinition.Terminate();
  }
}
