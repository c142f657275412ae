// Stand-in for the vendor platform's GotoByNameModel: the texts and check box of a search-by-name popup.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Controls.GotoByName
{
  public class GotoByNameModel
  {
    public GotoByNameModel(Lifetime lifetime)
    {
      CaptionText = new Property<string>(lifetime, "CaptionText");
      CheckBoxText = new Property<string>(lifetime, "CheckBoxText");
      LabelText = new Property<string>(lifetime, "LabelText");
      IsCheckBoxVisible = new Property<bool>(lifetime, "IsCheckBoxVisible");
      IsCheckBoxCheckerVisible = new Property<bool>(lifetime, "IsCheckBoxCheckerVisible");
    }

    public IProperty<string> CaptionText { get; }
    public IProperty<string> CheckBoxText { get; }
    public IProperty<string> LabelText { get; }
    public IProperty<bool> IsCheckBoxVisible { get; }
    public IProperty<bool> IsCheckBoxCheckerVisible { get; }
  }
}
