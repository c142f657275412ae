/*
 * Captures a PasswordBox's password at order 200, registering no dependency properties.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class PasswordBoxStateSaver : StateSaver<PasswordBox, PasswordBoxState>
{
  public PasswordBoxStateSaver()
    : base(e => new PasswordBoxState(e), new List<System.Windows.DependencyProperty>(), 0) { }


  public override int Order => 200;


  public override PasswordBoxState Capture(PasswordBox element)
  {
    var savedState = base.Capture(element);
    // With no base state and an empty password there is nothing to keep, so no record is produced.
    if (savedState == null && string.IsNullOrEmpty(element.Password))
      return null;

    // The base state is reused when present so its values survive, and the password is copied in
    // with a with expression.
    return (savedState ?? new PasswordBoxState(element)) with { Password = element.Password };
  }
}
