/*
 * Makes the editor action margin applicable and enabled shell-wide. A single property created as
 * true answers both the one-off enabled check and the live one, whatever context range is asked
 * about. Popups opened from the margin get a gutter popup context anchored at the requested line's
 * offset.
 */
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.Services;
using JetBrains.TextControl;
using JetBrains.TextControl.JetActionMargin;

namespace JetBrains.Rider.Backend.Features.Intentions
{
  [ShellComponent]
  public class RiderJetActionEditorMarginBehavior : JetActionEditorMarginBehavior
  {
    private readonly IProperty<bool> myIsEnabled;

    public RiderJetActionEditorMarginBehavior(Lifetime lifetime) : base(lifetime)
    {
      // IsEnabledTransient reads this property and IsEnabledLive returns this same instance, so
      // the two checks always agree.
      myIsEnabled = new Property<bool>("RiderGutterMarginComponent.myIsEnabled", true);
    }

    public override bool IsApplicable()
    {
      return true;
    }

    public override bool IsEnabledTransient(ContextRange contextRange)
    {
      return myIsEnabled.Value;
    }

    public override IProperty<bool> IsEnabledLive(Lifetime lifetime, ContextRange contextRange)
    {
      return myIsEnabled;
    }

    public override PopupWindowContextSource TryGetPopupWindowContext(ITextControl textControl, DocOffsetAndVirtual line)
    {
      // The factory ignores its argument and builds a new gutter context at the line offset each
      // time it is invoked.
      return new PopupWindowContextSource(_ => new RiderGutterMarginPopupWindowContext(line.Offset));
    }
  }
}
