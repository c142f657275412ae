/*
 * Brings the DPA tool window forward by firing the model's ActivateToolWindow signal with true
 * each time Activate is called.
 */
using DPA.Core.Session;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Core.IdeEvents
{
  public class ToolWindowActivator : IToolWindowActivator
  {
    private readonly DpaModel myDpaModel;
    public ToolWindowActivator(DpaModel dpaModel)
    {
      myDpaModel = dpaModel;
    }

    public void Activate()
    {
      myDpaModel.ActivateToolWindow.Fire(true);
    }
  }
}
