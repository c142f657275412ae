// Stand-in for the vendor platform's RunningTextControls: the editors that live, each for as long
// as its lifetime lasts.
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.TextControl.TextControlsManagement
{
  [ShellComponent]
  public class RunningTextControls
  {
    public IViewableSet<ITextControl> TextControls { get; } = new ViewableSet<ITextControl>();

    public void Add(Lifetime lifetime, ITextControl textControl)
    {
      TextControls.Add(textControl);
      lifetime.OnTermination(() => TextControls.Remove(textControl));
    }
  }
}
