using JetBrains.DataFlow;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions
{
  /// <summary>
  /// One page option offered by a dialog and whether it is selected.
  /// </summary>
  public class RazorPageOptionModel
  {
    public RazorPageOption Option { get; }
    public IProperty<bool> IsSelected { get; }

    public RazorPageOptionModel(RazorPageOption option, bool isSelected)
    {
      Option = option;
      IsSelected = new Property<bool>(option + "." + nameof(IsSelected), isSelected);
    }
  }
}
