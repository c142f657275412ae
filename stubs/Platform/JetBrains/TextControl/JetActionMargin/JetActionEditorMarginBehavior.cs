// Stand-in for the vendor platform's JetActionEditorMarginBehavior: whether the editor's margin shows
// the actions at the caret, and where their popup opens.
using JetBrains.Application.Settings;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.TextControl.JetActionMargin
{
  public abstract class JetActionEditorMarginBehavior : IJetActionEditorMarginBehavior
  {
    protected JetActionEditorMarginBehavior(Lifetime lifetime)
    {
    }

    public abstract bool IsApplicable();
    public abstract bool IsEnabledTransient(ContextRange contextRange);
    public abstract IProperty<bool> IsEnabledLive(Lifetime lifetime, ContextRange contextRange);
    public abstract PopupWindowContextSource TryGetPopupWindowContext(ITextControl textControl, DocOffsetAndVirtual line);
  }
}
