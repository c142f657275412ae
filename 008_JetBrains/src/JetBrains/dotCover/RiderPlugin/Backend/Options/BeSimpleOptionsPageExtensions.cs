/*
 * Adds a text box bound to a string setting onto a simple options page: a lifetime-scoped property
 * is bound to the setting picked by the expression, then shown as a text box with optional
 * validation and a description, placed on the page or as a new grid row, with the description
 * registered as a search keyword.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Options;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Validation;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.dotCover.RiderPlugin.Backend.Options
{
  internal static class BeSimpleOptionsPageExtensions
  {
    public static void AddTextBox<TKeyClass>(this BeSimpleOptionsPage optionsPage, Lifetime lifetime,
      string description,
      Expression<Func<TKeyClass, string>> lambdaExpression, BeSpanGrid? toGrid = null,
      Func<string, string>? validate = null, IconHost? iconHost = null)
    {
      var text = new Property<string>(lifetime, "BeSimpleOptionsPageExtentions.TextBoxProperty");
      optionsPage.OptionsSettingsSmartContext.SetBinding(lifetime, lambdaExpression, text);
      var textBox = text.GetBeTextBox(lifetime);
      if (validate != null)
      {
        textBox = textBox.WithValidationRule(lifetime, validate);
      }

      BeControl beControl = textBox.WithDescription(description, lifetime);
      if (toGrid == null)
      {
        optionsPage.AddControl(beControl);
      }
      else
      {
        toGrid.AddColumnElementToNewRow(beControl);
      }

      optionsPage.AddKeyword(description);
    }
  }
}
