// Stand-in for the vendor platform's ValidationRule: computes the message, icon and state that a
// validated control shows (no message: the content is valid).
using System;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions.Validation
{
  public abstract class ValidationRule
  {
    private Func<(string Message, IconModel Icon, ValidationStates State)> myValidate = () => default;

    protected void InitValidate(Func<(string Message, IconModel Icon, ValidationStates State)> validate) => myValidate = validate;

    public (string Message, IconModel Icon, ValidationStates State) Validate() => myValidate();
  }
}
