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
      FilterText = new Property<string>(lifetime, "FilterText");
      IsCheckBoxChecked = new Property<bool>(lifetime, "IsCheckBoxChecked");
      IsReady = new Property<bool>(lifetime, "IsReady");
    }

    public IProperty<string> CaptionText { get; }
    public IProperty<string> CheckBoxText { get; }
    public IProperty<string> LabelText { get; }
    public IProperty<bool> IsCheckBoxVisible { get; }
    public IProperty<bool> IsCheckBoxCheckerVisible { get; }
    public IProperty<string> FilterText { get; }
    public IProperty<bool> IsCheckBoxChecked { get; }
    /// <summary>Whether Items holds the rows found for the filter text.</summary>
    public IProperty<bool> IsReady { get; }
    public System.Collections.Generic.IList<JetBrains.Application.UI.Controls.JetPopupMenu.Detail.JetPopupMenuItem> Items { get; set; } =
      new System.Collections.Generic.List<JetBrains.Application.UI.Controls.JetPopupMenu.Detail.JetPopupMenuItem>();
  }
}
