/*
 * Turns the C# null checking options page into an RdCSharpNullCheckingPage for the frontend.
 * Convert converts the view model's patterns into frontend entries, relays frontend priority and
 * selection signals to the view model, and refreshes the can-increase and can-decrease flags after
 * each of them. TransformPattern copies read-only patterns once and binds editable ones for the
 * lifetime; both kinds get their priority streamed one way.
 */
using System;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Features.Altering.NullChecking;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features;
using JetBrains.MelbeTra.Feature.Services.CSharp.NullChecking;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.NullChecking
{
  [ShellComponent]
  public class RiderCSharpNullCheckingPageConverter : IOptionPageConverter
  {
    public int Priority { get { return 0; } }

    public bool IsApplicable(IOptionsPage page)
    {
      // Matches by page id alone, so Convert assumes any such page is a SimpleOptionsPage.
      return page.Id == "NullChecking";
    }

    public OptionsPageContentBase Convert(Lifetime lifetime, IOptionsPage page)
    {
      var simpleOptionsPage = (SimpleOptionsPage) page;
      // The first option entity's automation must be the null checking view model, otherwise the
      // cast throws.
      var viewModel = (CSharpNullCheckingSettingsViewModel) simpleOptionsPage.OptionEntities[0].GetAutomation();

      var riderModel = new RdCSharpNullCheckingPage(viewModel.Patterns.ToList(it => TransformPattern(lifetime, it)));

      // Refreshes both flags from the commands' CanExecute, which depends on the selected pattern,
      // so it runs after every priority change and selection change.
      Action updateActions = () =>
      {
        riderModel.CanDecreasePriority.Value = viewModel.DecreasePriorityCommand.CanExecute(null);
        riderModel.CanIncreasePriority.Value = viewModel.IncreasePriorityCommand.CanExecute(null);
      };

      riderModel.DecreasePriority.Advise(lifetime, _ =>
      {
        viewModel.DecreasePriorityCommand.Execute(null);
        updateActions();
      });

      riderModel.IncreasePriority.Advise(lifetime, _ =>
      {
        viewModel.IncreasePriorityCommand.Execute(null);
        updateActions();
      });

      riderModel.SelectedItemIndex.Value = 0;

      // Frontend indexes are resolved against this snapshot of the order sent to the frontend, not
      // against the live, reordered pattern list.
      var initialOrderedPatterns = viewModel.Patterns.ToList();

      riderModel.SelectedItemIndex.Advise(lifetime, index =>
      {
        viewModel.SelectedPattern.Value = initialOrderedPatterns[index];
        updateActions();
      });

      return riderModel;
    }

    private RdCSharpNullCheckingPatternBase TransformPattern(Lifetime lifetime, ICSharpNullCheckingPatternViewModel model)
    {
      // Read-only patterns are copied by value and never update afterwards.
      var viewPattern = model as CSharpReadOnlyNullCheckingPatternViewModel;
      
      RdCSharpNullCheckingPatternBase result = null;
      if (viewPattern != null)
      {
        result = new RdCSharpNullCheckingPatternReadOnly(
          viewPattern.Example,
          viewPattern.PatternText,
          viewPattern.CanUseForAssertion,
          viewPattern.Name
          );
      }
      
      var editablePattern = model as CSharpEditableNullCheckingPatternViewModel;
      if (editablePattern != null)
      {
        // Example and validation flow only toward the frontend, while pattern text and the
        // assertion flag sync both ways.
        var editableModel = new RdCSharpNullCheckingPatternEditable(model.Name);
        editablePattern.Example.FlowInto(lifetime, editableModel.Example);
        editablePattern.PatternText.BindTwoWay(lifetime, editableModel.PatternText);
        editablePattern.CanUseForAssertion.BindTwoWay(lifetime, editableModel.CanUseForAssertion);
        editablePattern.ValidationResult.FlowInto(lifetime, editableModel.ValidationResult, it => new CSharpNullCheckingValidationResult(it.IsValid, it.Message));
        result = editableModel;
      }
      
      // A view model of neither known type fails this assertion.
      Assertion.NotNull(result, "Unknown pattern view model type");
      
      model.Priority.FlowInto(lifetime, result.Priority);
      
      return result;
    }
  }
}
