// Stand-in for the vendor platform's ValidationRuleWithProperty: a rule that validates a property's
// value with a function (message, icon, state), again each time the value changes.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.MelbeTra.Feature.Services.UI.Validation
{
  public class ValidationRuleWithProperty<T>
  {
    private readonly IViewableProperty<T> myProperty;
    private readonly Func<T, (string text, IconModel icon, ValidationStates state)> myValidate;

    public ValidationRuleWithProperty(IViewableProperty<T> property, Func<T, (string text, IconModel icon, ValidationStates state)> validate)
    {
      myProperty = property;
      myValidate = validate;
    }

    /// <summary>The result for the property's value, now and after each change, while the lifetime lasts.</summary>
    public void Advise(Lifetime lifetime, Action<(string text, IconModel icon, ValidationStates state)> handler) =>
      myProperty.Advise(lifetime, value => handler(myValidate(value)));
  }
}
