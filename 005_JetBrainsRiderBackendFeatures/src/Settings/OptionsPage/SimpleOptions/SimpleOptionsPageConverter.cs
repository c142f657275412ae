/*
 * Turns a simple options page into a list of option items for the platform's model. Convert walks
 * the page's option entities in order and looks up each one's indent. ConvertOption dispatches on
 * the entity's runtime type to a matching Convert overload, and Convert keeps every non-null
 * result in a SimpleOptionsPageContent. Each overload builds one item and binds it to its view
 * model for the given lifetime; most then call BindStandartProperties to bind enabled and visible
 * state. Entities of unhandled types produce null and are logged and skipped, and two-sided
 * options recurse into ConvertOption for both halves.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.Shortcuts.Presentation;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.MetaProjectModel.Refs;
using JetBrains.RdBackend.Common.Features.Settings.Utils;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Popups;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.MelbeTra.Feature.Services.UI.Automation;
using JetBrains.MelbeTra.Psi;
using JetBrains.UI.PopupMenu;
using JetBrains.UI.RichText;
using JetBrains.UI.RichText.HelpControl;
using JetBrains.UI.Ruler;
using JetBrains.UI.Tooltips;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SimpleOptions
{
  /// <summary>
  /// Registers the base converter as a shell component without adding or overriding anything;
  /// subclasses can change behavior through the virtual members.
  /// </summary>
  [ShellComponent]
  internal class DefaultSimpleOptionsPageConverter : SimpleOptionsPageConverter
  {
  }

  internal class SimpleOptionsPageConverter : IOptionPageConverter
  {
    private static readonly ILogger ourLogger = Logger.GetLogger(typeof(SimpleOptionsPageConverter));

    /// <summary>
    /// Fixed at 100 for this converter; derived classes may override it.
    /// </summary>
    public virtual int Priority
    {
      get
      {
        return 100;
      }
    }

    /// <summary>
    /// Only SimpleOptionsPage instances qualify, and Convert depends on this, since its assertion
    /// fails for any other page.
    /// </summary>
    public virtual bool IsApplicable(IOptionsPage page)
    {
      return page is SimpleOptionsPage;
    }

    /// <summary>
    /// Accepts every entity by default; a subclass can override this to drop entities before they
    /// are converted.
    /// </summary>
    public virtual bool ShouldConvert(IOptionEntity option)
    {
      return true;
    }

    public virtual OptionsPageContentBase Convert(Lifetime lifetime, IOptionsPage page)
    {
      var simpleOptionsPage = Assertion.NotNull(page as SimpleOptionsPage, "page as SimpleOptionsPage");

      var options = new List<SimpleOption>();

      foreach (var option in simpleOptionsPage.OptionEntities)
      {
        if (ShouldConvert(option))
        {
          int indent;
          // When the entity has no indent entry, TryGetValue leaves indent at 0, so the option is
          // unindented.
          simpleOptionsPage.OptionIndents.TryGetValue(option, out indent);
          var rdOption = ConvertOption(lifetime, option, indent);
          // A null result means ConvertOption had no case for the entity's type; the entity is
          // logged at verbose level and left out, and the rest of the page still converts.
          if (rdOption != null)
            options.Add(rdOption);
          else
          {
            ourLogger.Verbose("Can't convert option {0}", option);
          }
        }
      }
      
      return new SimpleOptionsPageContent(options);
    }

    private static SimpleOption ConvertOption(Lifetime lifetime, IOptionEntity entity, int indent)
    {
      // The switch takes the first case whose type matches, so an entity matching several listed
      // types goes to the earliest; reordering the cases can change which overload runs.
      switch (entity)
      {
          case BoolOptionViewModel bov:
            return Convert(lifetime, bov, indent);
          case IntOptionViewModel iov:
            return Convert(lifetime, iov, indent);
          case StringOptionViewModel sov:
            return Convert(lifetime, sov, indent);
          case RichTextOptionViewModel rov:
            return Convert(lifetime, rov, indent);
          case HeaderOptionViewModel hov:
            return Convert(lifetime, hov, indent);
          case ComboEnumWithCaptionViewModelBase cov:
            return Convert(lifetime, cov, indent);
          case ComboOptionViewModel cov:
            return Convert(lifetime, cov, indent);
          case PathChooserViewModel pov:
            return Convert(lifetime, pov, indent);
          case RadioOptionViewModel rov:
            return Convert(lifetime, rov, indent);
          case RiderSimpleFileSetOption fov:
            return Convert(lifetime, fov, indent);
          case RiderSimpleStringListOption sov:
            return Convert(lifetime, sov, indent);
          case RiderSimpleTwoSideOption tov:
            return Convert(lifetime, tov, indent);
          case CustomOption cov:
            return Convert(lifetime, cov, indent);
          default:
            return null;
      }
    }

    private static SimpleOption Convert(Lifetime lifetime, CustomOption source, int indent)
    {
      // Only ProtoViewModel automation is handled; for any other type Assertion.Fail reports that
      // type's full name.
      var prototype = source.Automation as ProtoViewModel;
      if (prototype == null)
      {
        Assertion.Fail("Unsupported automation type for Rider options: {0}", source.Automation.GetType().FullName);
      }

      return new AutomationOptionItem(prototype, indent);
    }

    private static SimpleOption Convert(Lifetime lifetime, BoolOptionViewModel source, int indent)
    {
      // A missing rich text reaches Convert(string) as null and a missing tooltip becomes an empty
      // string, so the item never gets a null caption or tooltip.
      var target = new BoolOptionItem(Convert(source.RichText?.Text),
        source.ToolTipText ?? string.Empty.NON_LOCALIZABLE(), indent);
      
      PropertyUtil.BindTwoWay(source.CheckedProperty, lifetime, target.IsChecked);
      // Besides the two-way binding, each change of IsChecked is also written straight to
      // CheckedProperty; the lifetime check skips changes that arrive after the lifetime has
      // ended.
      target.IsChecked.Change.Advise(lifetime, val =>
      {
        if (lifetime.IsTerminated) return;
        source.CheckedProperty.Value = val;
      });

      BindStandartProperties(lifetime, source, target);

      return target;
    }
    
    private static SimpleOption Convert(Lifetime lifetime, IntOptionViewModel source, int indent)
    {
      // MinValue, MaxValue and Step pass through unchanged, so any range checking is left to the
      // item.
      var target = new IntOptionItem(Convert(source.PrefixCaption?.Text), Convert(source.PostfixCaption?.Text),
        source.ToolTipText ?? string.Empty.NON_LOCALIZABLE(), source.MinValue, source.MaxValue, source.Step, indent);

      PropertyUtil.BindTwoWay(source.IntValueProperty, lifetime, target.Value);
      // Same extra write-back as the bool option: item changes go to IntValueProperty unless the
      // lifetime has ended.
      target.Value.Change.Advise(lifetime, val =>
      {
        if (lifetime.IsTerminated) return;
        source.IntValueProperty.Value = val;
      });

      BindStandartProperties(lifetime, source, target);
      return target;
    }

    private static SimpleOption Convert(Lifetime lifetime, StringOptionViewModel source, int indent)
    {
      var target = new StringOptionItem(Convert(source.Text?.Text), source.ToolTipText ?? string.Empty.NON_LOCALIZABLE(),
        source.AcceptsReturn, indent);

      PropertyUtil.BindTwoWay<string>(source.StringProperty, lifetime, target.Value);
      target.Value.Change.Advise(lifetime, val =>
      {
        if (lifetime.IsTerminated) return;
        source.StringProperty.Value = val;
      });

      BindStandartProperties(lifetime, source, target);
      return target;
    }

    private static SimpleOption Convert(Lifetime lifetime, RichTextOptionViewModel source, int indent)
    {
      // The boolean argument separates plain rich text (false) from headers, which pass true.
      var target = new RichTextOptionItem(Convert(source.RichText?.Text), false, indent);

      BindStandartProperties(lifetime, source, target);
      return target;
    }

    private static SimpleOption Convert(Lifetime lifetime, HeaderOptionViewModel source, int indent)
    {
      var target = new RichTextOptionItem(Convert(source.Text), true, indent);

      BindStandartProperties(lifetime, source, target);
      return target;
    }

    /// <summary>
    /// Accepts null per its annotation and returns a non-null cleaned string marked
    /// non-localizable; every caption in this class passes through it.
    /// </summary>
    [NotNull]
    private static string Convert([CanBeNull] string original)
    {
      return RdStringUtil.CleanString(original).NON_LOCALIZABLE();
    }

    private static SimpleOption Convert(Lifetime lifetime, ComboEnumWithCaptionViewModelBase source, int indent)
    {
      var prefix = Convert(source.PrefixCaption?.Text);
      var postfix = Convert(source.PostfixCaption?.Text ?? string.Empty.NON_LOCALIZABLE());
      // The item starts with an empty value list and empty fallback strings; the lines below fill
      // in the real values.
      var target = new ComboOptionItem(prefix, postfix, source.PostfixUrl, null, new List<string>(0), string.Empty, "",
        indent);

      target.PossibleValues.Value = new List<string>(source.AllPresentedValues);
      // The presented value is copied only once here; after that, only item changes flow back to
      // PresentedValue through the handler below.
      target.Value.Value = source.PresentedValue.Value;

      target.Value.Change.Advise(lifetime, val =>
      {
        if (lifetime.IsTerminated) return;
        source.PresentedValue.Value = val;
      });

      BindStandartProperties(lifetime, source, target);
      return target;
    }

    private static SimpleOption Convert(Lifetime lifetime, ComboOptionViewModel source, int indent)
    {
      // Takes the first point flagged as fallback; when there is none, both the fallback text and
      // the fallback prefix passed to the item are empty strings.
      var fallbackPoint = source.Points.FirstOrDefault(p => p.IsFallbackValue);
      var target = new ComboOptionItem(Convert(source.Prefix?.Text), Convert(source.Suffix?.Text ?? string.Empty.NON_LOCALIZABLE()), source.SuffixUrl,
        source.Tooltip?.Text, source.AllPossibleToolTips.ToList(),
        fallbackPoint == null ? string.Empty : fallbackPoint.Text, fallbackPoint == null ? string.Empty : fallbackPoint.FallbackPrefix, indent);

      target.PossibleValues.Value = new List<string>(source.AllPossibleValues);
      PropertyUtil.BindTwoWay(source.SelectedValue, lifetime, target.Value.TODO());

      BindStandartProperties(lifetime, source, target);

      // Each Refresh signal rebuilds the possible-values list from the source, so values added or
      // removed later reach the item.
      source.Refresh.Advise(lifetime, () => { target.PossibleValues.Value = new List<string>(source.AllPossibleValues); });

      return target;
    }

    private static SimpleOption Convert(Lifetime lifetime, PathChooserViewModel source, int indent)
    {
      var buttonText = source.ButtonText;
      var canReset = source.CanReset;
      var resetText = source.ResetButtonText;
      var pathProperty = source.Path;
      var validProperty = source.TextIsValid;
      var toolTip = source.ToolTipText;

      // FolderChooserViewModel sources produce a folder chooser; every other path chooser produces
      // a file chooser.
      var result = new PathChooserOptionItem(source is FolderChooserViewModel ? PathChooserType.FolderPath : PathChooserType.FilePath, Convert(buttonText?.Text), canReset, Convert(resetText?.Text ?? string.Empty.NON_LOCALIZABLE()), indent);

      // These three bindings run only from source to item; a null path or tooltip becomes an empty
      // string.
      PropertyUtil.BindOneWay(pathProperty, lifetime, result.Path, p => p ?? string.Empty);
      PropertyUtil.BindOneWay(validProperty, lifetime, result.Valid);
      PropertyUtil.BindOneWay(toolTip, lifetime, result.ToolTip, p => p ?? string.Empty);
      // canReset is read once at conversion time; if it was false, a reset request only logs an
      // error and ResetCommand does not run.
      result.Reset.Advise(lifetime, () =>
      {
        if (canReset)
          source.ResetCommand.Execute(null);
        else
          ourLogger.Error("Reset is disabled");
      });
      // A new path from the item is written to the source's Path property rather than to
      // result.Path.
      result.SetNewPath.Advise(lifetime, newPath =>
      {
        pathProperty.Value = newPath;
      });

      BindStandartProperties(lifetime, source, result);

      return result;
    }

    private static SimpleOption Convert(Lifetime lifetime, RadioOptionViewModel source, int indent)
    {
      // Asserts at conversion time that the group shows no checkbox.
      Assertion.Assert(!source.RadioGroupViewModel.IsCheckBoxVisible.Value, "Radio buttons with checkboxes are not supported");

      var items = new List<RadioButtonGroupItem>();
      var group = source.RadioGroupViewModel;

      foreach (var radioButton in group.RadioButtonViewModels)
      {
        var toolTip = radioButton.ToolTip.Value;
        // Underscores are removed from each label and tooltip; a missing tooltip becomes an empty
        // string, and dependent items are passed on as their string forms.
        var converted = new RadioButtonGroupItem(radioButton.Label.Value.ToString().Replace("_","").TODO(), toolTip != null ? toolTip.ToString().Replace("_","").TODO() : "".NON_LOCALIZABLE(),
                                                 // MelbeTra disable once PossibleNullReferenceException
                                                 radioButton.DependentItems.Select(it => it.ToString()).ToList());
        PropertyUtil.BindTwoWay(radioButton.IsChecked, lifetime, converted.IsChecked);

        // IsEnabled is the inverse of ShouldBeDisabled: ShouldBeDisabled true gives IsEnabled
        // false.
        PropertyUtil.BindOneWay(radioButton.ShouldBeDisabled, lifetime, converted.IsEnabled, b => !b);
        items.Add(converted);
      }

      var result = new RadioButtonOptionItem(Convert(group.Label.Value?.Text.IMPORTANT_TODO()),
        group.LabelHelp.Value?.Text.IMPORTANT_TODO() ?? string.Empty.NON_LOCALIZABLE(), items, indent);

      // The checkbox visibility is still bound one way, so later changes on the group reach the
      // item.
      PropertyUtil.BindOneWay(group.IsCheckBoxVisible, lifetime, result.IsCheckBoxVisible);

      BindStandartProperties(lifetime, source, result);

      return result;
    }

    private static SimpleOption Convert(Lifetime lifetime, RiderSimpleStringListOption source, int indent)
    {
      // The item starts with the store's current entries; each new list the item publishes
      // replaces the store's values through SetValues.
      var target = new StringSetOptionItem(source.Title, indent) {Items = {Value = source.Store.EnumerateIndexes().ToList()}};

      target.Items.Advise(lifetime, list => source.Store.SetValues(list));

      return target;
    }

    private static SimpleOption Convert(Lifetime lifetime, RiderSimpleFileSetOption source, int indent)
    {
      var result = new FileAndFolderSetOptionItem(source.Title, indent);
      // Completion offers project items within the solution, and the filter accepts every element.
      result.CompletionEditable.Value = lifetime.GetTextBox().WithProjectItemCompletion(source.Solution, lifetime,
        null, new List<IProjectModelElement> {source.Solution}, _ => true);
      result.Items.Value = source.Store.EnumerateIndexes().ToList();
      
      // After each add or remove, Items is rebuilt from the store, so the item shows the store's
      // actual contents rather than the requested change.
      result.Add.Advise(lifetime, item =>
      {
        source.Store.Add(item);
        result.Items.Value = source.Store.EnumerateIndexes().ToList();
      });
      result.Remove.Advise(lifetime, item =>
      {
        source.Store.Remove(item);
        result.Items.Value = source.Store.EnumerateIndexes().ToList();
      });
      
      return result;
    }

    private static SimpleOption Convert(Lifetime lifetime, RiderSimpleTwoSideOption source, int indent)
    {
      // Both halves are converted with indent 0, and only the outer item gets the given indent; a
      // half of an unhandled type is passed on as null.
      return new TwoSidedOptionItem(ConvertOption(lifetime, source.Left, 0), ConvertOption(lifetime, source.Right, 0), indent);
    }

    /// <summary>
    /// Binds enabled and visible state in both directions; the string-list, file-set, two-sided and
    /// custom conversions don't call it.
    /// </summary>
    private static void BindStandartProperties(Lifetime lifetime, OptionEntityPrimitive source, SimpleOption target)
    {
      PropertyUtil.BindTwoWay(source.IsEnabledProperty, lifetime, target.Enabled);
      PropertyUtil.BindTwoWay(source.IsVisibleProperty, lifetime, target.Visible);
    }
  }
}
