// Stand-in for the vendor platform's calculated settings schema component (see ICalculatedSettingsSchema).
using JetBrains.Application.Parts;

namespace JetBrains.Application.Settings.Calculated.Interface
{
  [ShellComponent]
  public class CalculatedSettingsSchema : ICalculatedSettingsSchema
  {
  }
}
