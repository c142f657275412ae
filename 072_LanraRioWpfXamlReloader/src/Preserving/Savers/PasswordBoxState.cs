/*
 * Holds the captured password and writes it back to the PasswordBox after the base restore.
 */
using System.Windows.Controls;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

internal record PasswordBoxState(PasswordBox Element) : ElementState<PasswordBox>(Element)
{
  public string Password { get; init; }
  public override void Restore()
  {
    base.Restore();

    Element.Password = Password;
  }
}
