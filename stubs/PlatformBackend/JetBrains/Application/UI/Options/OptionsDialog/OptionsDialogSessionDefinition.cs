// Stand-in for the vendor platform's definition of an options dialog's session: its parameters.
namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class OptionsDialogSessionDefinition
  {
    public OptionsDialogSessionDefinition(OptionsDialogSessionParameters parameters) => Parameters = parameters;

    public OptionsDialogSessionParameters Parameters { get; }
  }
}
