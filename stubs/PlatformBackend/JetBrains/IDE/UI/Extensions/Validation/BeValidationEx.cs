// Stand-in for the vendor platform's validation of the IDE's controls: a rule whose message and
// state the control shows, computed again each time the control is asked to revalidate.
using System;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions.Validation
{
  public static class BeValidationEx
  {
    /// <summary>The text box with the rule made for its text, whose result the text box shows while the lifetime lasts.</summary>
    public static BeTextBox WithValidationRule(this BeTextBox textBox, Lifetime lifetime,
      Func<JetBrains.Collections.Viewable.IViewableProperty<string>, JetBrains.MelbeTra.Feature.Services.UI.Validation.ValidationRuleWithProperty<string>> rule)
    {
      rule(textBox.Text).Advise(lifetime, result => textBox.ValidationResult.Value = new ValidationResult(result.state, result.text ?? ""));
      return textBox;
    }

    /// <summary>The text box that shows the state with the message (or that it must not be empty) while its text is empty.</summary>
    public static BeTextBox WithTextNotEmpty(this BeTextBox textBox, Lifetime lifetime, string message, ValidationStates state)
    {
      textBox.Text.Advise(lifetime, text =>
      {
        if (string.IsNullOrEmpty(text)) textBox.ValidationResult.Value = new ValidationResult(state, message ?? "The value must not be empty");
      });
      return textBox;
    }

    /// <summary>The text box shows the rule's message for its text (none, when the rule gives null or empty), as its text changes.</summary>
    public static BeTextBox WithValidationRule(this BeTextBox textBox, Lifetime lifetime, Func<string, string> rule)
    {
      textBox.Text.Advise(lifetime, text =>
      {
        var message = rule(text);
        textBox.ValidationResult.Value = string.IsNullOrEmpty(message) ? null : new ValidationResult(ValidationStates.error, message);
      });
      return textBox;
    }

    /// <summary>The text box shows the rule's message for its text in the state given (none, when the rule gives null or empty), as its text changes.</summary>
    public static BeTextBox WithValidationRule(this BeTextBox textBox, Lifetime lifetime, Func<string, string> rule,
      JetBrains.Application.Threading.IShellLocks locks, ValidationStates state, JetBrains.Rider.Model.IconModel icon, bool validateOnStart)
    {
      textBox.Text.Advise(lifetime, text =>
      {
        var message = rule(text);
        if (!string.IsNullOrEmpty(message)) textBox.ValidationResult.Value = new ValidationResult(state, message);
      });
      return textBox;
    }

    public static BeComboBox WithValidationRule(this BeComboBox comboBox, Lifetime lifetime, Func<(string Message, ValidationStates State)> rule)
    {
      comboBox.Revalidate.Advise(lifetime, _ =>
      {
        var (message, state) = rule();
        comboBox.ValidationResult.Value = new ValidationResult(state, message ?? "");
      });
      return comboBox;
    }

    /// <summary>The combo box shows the state with the message while the rule fails, computed again as its choice changes and when it is asked to revalidate.</summary>
    public static BeComboBox WithValidationRule(this BeComboBox comboBox, Lifetime lifetime, Func<bool> rule, string message, ValidationStates state)
    {
      void Validate() => comboBox.ValidationResult.Value = rule() ? null : new ValidationResult(state, message ?? "");
      comboBox.SelectedIndex.Advise(lifetime, _ => Validate());
      comboBox.Revalidate.Advise(lifetime, _ => Validate());
      return comboBox;
    }

    /// <summary>The text box shows the message and state that the rule gives for its text, as its text changes.</summary>
    public static BeTextBox WithValidationRule(this BeTextBox textBox, Lifetime lifetime,
      Func<string, (string tooltip, JetBrains.Rider.Model.IconModel icon, ValidationStates severity)> rule, JetBrains.Application.Threading.IShellLocks locks)
    {
      textBox.Text.Advise(lifetime, text =>
      {
        var result = rule(text);
        textBox.ValidationResult.Value = new ValidationResult(result.severity, result.tooltip ?? "");
      });
      return textBox;
    }
  }
}
