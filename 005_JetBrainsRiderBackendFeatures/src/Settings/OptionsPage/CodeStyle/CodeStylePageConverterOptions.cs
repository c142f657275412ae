/*
 * Shell-wide option for the code style page; ShowSeverity stays true unless a subclass overrides
 * it.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.CodeStyle
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class CodeStylePageConverterOptions
  {
    public virtual bool ShowSeverity => true;
  }
}
