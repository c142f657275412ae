// Stand-in for the vendor platform's validation of a validated control by a rule: the control shows
// the rule's result, computed at once and again each time the control is asked to revalidate,
// while the lifetime lasts.
using JetBrains.IDE.UI.Extensions.Validation;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions.Controls
{
  public static class BeControlWithValidationEx
  {
    public static T WithValidationRule<T>(this T control, Lifetime lifetime, ValidationRule rule) where T : BeControlWithValidation
    {
      void Validate()
      {
        var (message, _, state) = rule.Validate();
        control.ValidationResult.Value = string.IsNullOrEmpty(message) ? null : new ValidationResult(state, message);
      }

      Validate();
      control.Revalidate.Advise(lifetime, _ => Validate());
      return control;
    }
  }
}
