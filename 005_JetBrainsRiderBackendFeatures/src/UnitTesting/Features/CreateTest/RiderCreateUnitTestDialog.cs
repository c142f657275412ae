/*
 * Extension helpers that lay out the create-unit-test dialog's rows on a BeSpanGrid and connect
 * the dialog's INotifyDataErrorInfo errors to control validation. Each Add method returns the grid
 * from AddColumnElementsToNewRow, so calls can chain. AddRow pairs a label built from a property
 * expression with a control decorated by WithValidationRuleForProperty. That decoration installs a
 * rule that reports the property's first error, and it subscribes to ErrorsChanged for the
 * lifetime so the control revalidates when that property's errors change. The notification row
 * returns an empty container whose content is replaced each time the bindable notification
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.BindableLinq.DataFlow;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.UnitTesting.UI;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.RichText;
using JetBrains.Util;
using Notification = JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog.CreateUnitTestDialogViewModel.Notification;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Controls;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.IDE.UI.Extensions.Validation;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Reflection;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Features.CreateTest
{
  internal static class RiderCreateUnitTestDialog
  {
    /// <summary>
    /// The same property expression supplies both the label text and the property name the
    /// validation rule checks. The label is given at least the narrow control width, so rows built
    /// here start their controls no further left than that.
    /// </summary>
    [NotNull]
    internal static BeSpanGrid AddRow<TValue>([NotNull] this BeSpanGrid grid, Lifetime lifetime,
      [NotNull] ICreateUnitTestDialog dialog,
      [NotNull] Expression<Func<ICreateUnitTestDialog, TValue>> propertyRef,
      [NotNull] BeControlWithValidation control)
    {
      return grid.AddColumnElementsToNewRow(BeSizingType.Content, true,
        GetLabel(dialog, propertyRef).WithMinSize(BeControlSizes.GetSize(BeControlSizeType.Narrow), lifetime),
        control.WithValidationRuleForProperty(lifetime, dialog, propertyRef));
    }

    /// <summary>
    /// The spacer takes the place of the label column that AddRow fills, so the notification sits
    /// in the control column.
    /// </summary>
    [NotNull]
    internal static BeSpanGrid AddNotificationRow([NotNull] this BeSpanGrid grid, [NotNull] Lifetime lifetime,
      [NotNull] IBindable<INotification> notification, [NotNull] IconHostBase iconHost)
    {
      return grid.AddColumnElementsToNewRow(BeSizingType.Content, true, BeControls.GetSpacer(),
        GetNotificationControl(lifetime, notification, iconHost));
    }

    /// <summary>
    /// Returns an empty vertical grid at once; it gets its content only from the subscription
    /// below.
    /// </summary>
    private static BeControl GetNotificationControl(Lifetime lt, IBindable<INotification> data,
      [NotNull] IconHostBase iconHost)
    {
      var contentPresenter = BeControls.GetGrid(GridOrientation.Vertical);
      data.Advise(lt, value =>
      {
        // Each update goes through ExecuteOrQueue under the same lifetime lt, so the UI change
        // runs on the shell's main thread and stays tied to the control's lifetime.
        Shell.Instance.GetComponent<IShellLocks>().ExecuteOrQueue(lt, "CreateUnitTestDialogViewFactory::AddNotification",
          () =>
          {
            // SetElement replaces the previous child, so only the latest notification is shown.
            // BeNotificationClose.None gives the user no way to dismiss it.
            contentPresenter.SetElement(BeControls.GetNotification(value.Text, value.Severity, true,
              BeControls.GetIcon(value.Icon, iconHost),
              BeNotificationClose.None));
          });
      });

      return contentPresenter;
    }

    /// <summary>
    /// The control depends on how many generators exist: one generator adds nothing, two add a
    /// checkbox, and any other count, including zero, adds a combo box.
    /// </summary>
    [NotNull]
    internal static BeSpanGrid AddTestGeneratorSelector([NotNull] this BeSpanGrid grid, Lifetime lifetime,
      [NotNull] ICreateUnitTestDialog dialog)
    {
      switch (dialog.MethodGenerators.Count)
      {
        case 1:
          // With a single generator there is nothing to choose, so the grid is returned unchanged.
          return grid;
        case 2:
        {
          // Single throws if none, or more than one, of the two generators is an
          // EmptyTestMethodGenerator. The other generator is then the custom one.
          var defaultGenerator = dialog.MethodGenerators.OfType<EmptyTestMethodGenerator>().Single();
          var customGenerator =
            dialog.MethodGenerators.Single(g => g != defaultGenerator);

          // The initial checked state mirrors the current selection: the box is ticked only when
          // the custom generator is already selected.
          var boolProperty = new Property<bool>(customGenerator.CheckboxLabel,
            dialog.MethodGenerator.Value == customGenerator);

          boolProperty.Change.Advise_HasNew(lifetime, args =>
          {
            // Checking the box selects the custom generator and unchecking it restores the default
            // one.
            dialog.MethodGenerator.Value = args.New ? customGenerator : defaultGenerator;
          });

          return grid.AddColumnElementsToNewRow(
            BeSizingType.Content, true,
            BeControls.GetSpacer(),
            boolProperty.GetBeCheckBox(lifetime, customGenerator.CheckboxLabel,
              tooltip: true));
        }
        default:
          // The combo box is bound to MethodGenerator through a property for the lifetime. It gets
          // a validation rule for MethodGenerator, and each item shows its ComboboxItemLabel.
          return grid.AddRow(
            lifetime,
            dialog,
            x => x.MethodGenerator,
            dialog.MethodGenerator.ToProperty(lifetime).GetBeComboBox(lifetime, dialog.MethodGenerators,
              (_, it, _) => it.ComboboxItemLabel.GetBeLabel()));
      }
    }

    [NotNull]
    public static BeLabel GetLabel<TValue>([NotNull] this ICreateUnitTestDialog dialog,
      [NotNull] Expression<Func<ICreateUnitTestDialog, TValue>> propertyRef)
    {
      return GetLabelText(dialog, propertyRef).GetBeLabel();
    }

    [NotNull]
    public static string GetLabelText<TValue>([NotNull] this ICreateUnitTestDialog dialog,
      [NotNull] Expression<Func<ICreateUnitTestDialog, TValue>> propertyRef)
    {
      // Appends a colon to the name the dialog reports for the property; for example, a name of
      // "Generator" becomes "Generator:".
      return $"{dialog.GetName(propertyRef)}:";
    }

    /// <summary>
    /// Implements all boilerplate code necessary to make an existing BeControl
    /// implement a given <see cref="INotifyDataErrorInfo"/>.
    /// </summary>
    /// <param name="control">The non-<see langword="null" /> control.</param>
    /// <param name="lifetime">The lifetime.</param>
    /// <param name="notifyDataErrorInfo">The data error info.</param>
    /// <param name="propertyRef">The property reference in <paramref name="notifyDataErrorInfo"/>.</param>
    /// <returns>The decorated control to be used in the UI.</returns>
    [NotNull]
    public static BeControl WithValidationRuleForProperty<T, TValue>(this BeControlWithValidation control,
      Lifetime lifetime, [NotNull] T notifyDataErrorInfo, [NotNull] Expression<Func<T, TValue>> propertyRef)
      where T : INotifyDataErrorInfo
    {
      // For x => x.MethodGenerator this yields "MethodGenerator". Both the rule and the event
      // filter below compare against this name.
      var propertyName = propertyRef.GetInstanceMemberName();
      var rule = new NotifyDataErrorRule<T>(notifyDataErrorInfo, propertyName);
      control.WithValidationRule(lifetime, rule);

      // Bracket subscribes now and unsubscribes when the lifetime ends, so the dialog's event
      // stops holding the handler and the control after that point.
      lifetime.Bracket(
        () => notifyDataErrorInfo.ErrorsChanged += OnErrorsChanged,
        () => notifyDataErrorInfo.ErrorsChanged -= OnErrorsChanged);

      return control;

      void OnErrorsChanged(object sender, DataErrorsChangedEventArgs e)
      {
        // Any event whose PropertyName differs from this control's property is ignored, so only
        // this property's error changes trigger revalidation.
        if (e.PropertyName != propertyName) return;

        control.Revalidate.Fire(ValidationTrigger.ContentChanged);
      }
    }

    /// <summary>
    /// A validation rule that reads the property's errors on demand from the INotifyDataErrorInfo
    /// source instead of keeping its own state.
    /// </summary>
    private class NotifyDataErrorRule<T> : ValidationRule where T : INotifyDataErrorInfo
    {
      public  NotifyDataErrorRule([NotNull] T notifyDataErrorInfo, [NotNull] string propertyName)
      {
        InitValidate(() =>
        {
          // Errors that are missing, empty, or not an IEnumerable<string> (for example a list of
          // objects) count as valid, and default is returned.
          if (!(notifyDataErrorInfo.GetErrors(propertyName) is IEnumerable<string> errors) || errors.IsEmpty())
          {
            return default;
          }

          // Only the first error message is shown, with the Error state, even if the property has
          // several errors.
          return (errors.First(), null, ValidationStates.Error);
        });
      }
    }
  }
}
