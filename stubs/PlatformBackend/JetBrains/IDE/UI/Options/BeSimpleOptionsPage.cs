// Stand-in for the vendor platform's BeSimpleOptionsPage: an options page whose controls the IDE
// draws from the backend's model: the controls that the page adds, one below the other (those added
// while indented in a grid of their own), each bound to its settings entry (a change in the IDE is
// written to the entry). A page of naming rules is drawn the same way here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Options
{
  public class BeSimpleOptionsPage : IOptionsPage, ISearchablePage
  {
    public BeSimpleOptionsPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext,
      bool wrapInVerticalStackPanel = false, bool isNaming = false)
    {
      Lifetime = lifetime;
      OptionsSettingsSmartContext = optionsSettingsSmartContext;
      myTargets.Push(Content.Items);
    }

    private readonly Stack<JetBrains.Collections.Viewable.IViewableList<BeControl>> myTargets = new();
    private readonly Dictionary<string, object> myProperties = new();

    public Lifetime Lifetime { get; }
    public OptionsSettingsSmartContext OptionsSettingsSmartContext { get; }

    /// <summary>The page's controls, one below the other.</summary>
    public BeVerticalGrid Content { get; } = new BeVerticalGrid();

    public virtual bool OnOk() => true;

    public void AddControl(BeControl control) => myTargets.Peek().Add(control);

    /// <summary>The words that the options' search finds this page by.</summary>
    public List<string> Keywords { get; } = new();

    public void AddKeyword(string keyword) => Keywords.Add(keyword);

    /// <summary>
    /// The settings that a page edits for the solution, where one is open; the stand-in store has
    /// one layer for every context, so the page's own settings.
    /// </summary>
    protected static OptionsSettingsSmartContext GetOptionsSettingsSmartContextForSolutionIfAvailable(OptionsSettingsSmartContext context,
      JetBrains.Application.Settings.ISettingsStore store, Lifetime lifetime, JetBrains.ProjectModel.ISolution solution,
      JetBrains.Application.Settings.IContextBoundSettingsStore unchangedSnapshot) => context;

    public void AddKeyword(OptionsPageKeyword keyword) => Keywords.Add(keyword.Word);

    public virtual OptionsPageKeywords GetKeywords() => new(Keywords.Select(keyword => new OptionsPageKeyword(keyword)));

    public void AddRichText(JetBrains.UI.RichText.RichText text) =>
      AddControl(new BeRichText(new JetBrains.Rider.Model.RichTextModel(new List<JetBrains.Rider.Model.RichStringModel> { new JetBrains.Rider.Model.RichStringModel(text.Text) }), true));

    public BeLinkButton AddLinkButton(string id, string label, Action handler)
    {
      var button = JetBrains.IDE.UI.Extensions.BeControls.GetLinkButton(label, Lifetime, handler);
      AddControl(button);
      return button;
    }

    /// <summary>
    /// The property of the settings entry, one for each entry of the page: it starts from the entry
    /// and each change of it is written to the entry, while the page lasts.
    /// </summary>
    public IProperty<TValue> GetProperty<TKey, TValue>(Expression<Func<TKey, TValue>> entry)
    {
      var key = typeof(TKey).FullName + "." + ((MemberExpression)entry.Body).Member.Name;
      if (myProperties.TryGetValue(key, out var existing)) return (IProperty<TValue>)existing;
      var property = new Property<TValue>(key, OptionsSettingsSmartContext.GetValue(entry));
      property.Change.Advise_HasNew(Lifetime, args => OptionsSettingsSmartContext.SetValue(entry, args.New));
      myProperties[key] = property;
      return property;
    }

    /// <summary>The control's state (as the style names) follows the settings entry through the function.</summary>
    public void AddBinding<TKey, TValue>(BeControl control, BindingStyle style, Expression<Func<TKey, TValue>> entry, Func<TValue, bool> convert)
    {
      GetProperty(entry).Change.Advise_HasNew(Lifetime, args =>
      {
        if (style == BindingStyle.IsEnabledProperty) control.Enabled.Value = convert(args.New);
        else if (style == BindingStyle.IsChecked) ((BeCheckbox)control).Property.Value = convert(args.New);
        else control.Visible.Value = convert(args.New) ? ControlVisibility.Visible : ControlVisibility.Collapsed;
      });
    }

    /// <summary>The control that the factory makes of the entry's property (not yet added to the page).</summary>
    public TControl WrapControlForDisabled<TKey, TValue, TControl>(Expression<Func<TKey, TValue>> entry, Func<IProperty<TValue>, TControl> factory)
      where TControl : BeControl => factory(GetProperty(entry));

    /// <summary>The controls added until the cookie is disposed go in an indented grid of their own.</summary>
    public IDisposable Indent()
    {
      var grid = new BeGrid(GridOrientation.Vertical);
      AddControl(grid);
      myTargets.Push(grid.Items);
      return new Unindent(myTargets);
    }

    private sealed class Unindent : IDisposable
    {
      private readonly Stack<JetBrains.Collections.Viewable.IViewableList<BeControl>> myTargets;
      public Unindent(Stack<JetBrains.Collections.Viewable.IViewableList<BeControl>> targets) { myTargets = targets; }
      public void Dispose() { if (myTargets.Count > 1) myTargets.Pop(); }
    }

    /// <summary>The same; the IDE lays out whether the control may shrink.</summary>
    public void AddControl(BeControl control, bool allowShrink) => AddControl(control);

    public void AddControl(BeControl control, bool allowShrink, object tooltip) => AddControl(control);

    public void AddSpacer() => AddControl(new BeSpacer());

    public void AddHeader(string text) => AddControl(new BeLabel(text, true));

    /// <summary>A header of the text as it is written (the IDE capitalizes the other headers).</summary>
    public void AddHeaderWithoutCapitalization(string text) => AddHeader(text);

    public void AddText(string text) => AddControl(new BeLabel(text, false));

    /// <summary>A text of comment under a control, not yet added to the page.</summary>
    protected BeControl CreateCommentText(string text) => new BeLabel(text, false);

    /// <summary>A text of that font size (a title reads as a header).</summary>
    public void AddText(string text, BeFontSize fontSize) => AddControl(new BeLabel(text, fontSize == BeFontSize.title));

    /// <summary>A choice of the given values, each shown as the presentation makes it; the entry's
    /// value is shown as the normalization maps it onto them, and takes the chosen one.</summary>
    public BeComboBox AddComboOption<TKey, TValue>(Expression<Func<TKey, TValue>> entry, IList<TValue> values,
      Func<TValue, JetBrains.UI.RichText.RichText> presentation, Func<TValue, TValue> normalization)
    {
      var comboBox = new BeComboBox("", values.Select(value => presentation(value).ToString()).ToList());
      comboBox.SelectedIndex.Value = values.IndexOf(normalization(OptionsSettingsSmartContext.GetValue(entry)));
      comboBox.SelectedIndex.Change.Advise(Lifetime, index =>
      {
        if (index >= 0 && index < values.Count) OptionsSettingsSmartContext.SetValue(entry, values[index]);
      });
      AddControl(comboBox);
      return comboBox;
    }

    /// <summary>A choice of the points' values under the header: the entry takes the chosen one.</summary>
    public BeRadioGroup AddRadioOption<TKey, TValue>(Expression<Func<TKey, TValue>> entry, string header,
      params JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel.RadioOptionPoint[] points)
    {
      var group = JetBrains.IDE.UI.Extensions.Properties.BePropertyControlsEx.GetBeRadioGroup(GetProperty(entry), Lifetime, header, points,
        point => (TValue)point.Value, point => (BeControl)new BeLabel(point.Text, false), _ => new BeSpacer());
      AddControl(group);
      return group;
    }

    /// <summary>
    /// The notice, on a page that edits a solution's settings, that its changes go to the solution's
    /// layer that the team shares (with a link to the help where the product is not the IDE).
    /// </summary>
    protected static void AddSolutionLayerIsDefaultNotification(BeSimpleOptionsPage page, Lifetime lifetime, JetBrains.IDE.UI.IIconHost iconHost,
      JetBrains.Application.UI.Help.HelpSystem helpSystem, bool showHelpLink)
    {
      var notification = new BeNotification(BeNotificationType.Info);
      notification.Text.Value = "The settings are saved to the solution's shared layer";
      page.AddControl(notification);
    }

    public BeCheckbox AddBoolOption<TKey>(Expression<Func<TKey, bool>> entry, string text)
    {
      var checkbox = new BeCheckbox(text);
      OptionsSettingsSmartContext.SetBinding(Lifetime, entry, checkbox.Property);
      AddControl(checkbox);
      return checkbox;
    }

    /// <summary>
    /// A chooser of a folder, the entry's value, that the IDE's dialog of folders picks (starting at
    /// the default folder) or one of the suggested folders; the chosen path is written to the entry.
    /// </summary>
    public BeFileChooser AddFolderChooserOption<TKey, TValue>(Expression<Func<TKey, TValue>> entry, string id, JetBrains.Util.FileSystemPath defaultPath,
      IconHostBase iconHost, Application.UI.Controls.FileSystem.ICommonFileDialogs commonFileDialogs, IList<JetBrains.Util.FileSystemPath> suggestedFolders)
    {
      var chooser = new BeFileChooser(id, defaultPath?.FullPath ?? "", suggestedFolders.Select(folder => folder.FullPath).ToList());
      var property = GetProperty(entry);
      chooser.Path.Value = property.Value?.ToString() ?? "";
      chooser.Path.Change.Advise(Lifetime, path => property.Value = (TValue)(object)path);
      AddControl(chooser);
      return chooser;
    }

    /// <summary>A chooser of a folder, the entry's value, with no default folder or suggestions.</summary>
    public BeFileChooser AddFolderChooserOption<TKey, TValue>(Expression<Func<TKey, TValue>> entry, string id) =>
      AddFolderChooserOption(entry, id, JetBrains.Util.FileSystemPath.Empty, null, null, new List<JetBrains.Util.FileSystemPath>());

    /// <summary>
    /// The same chooser, whose default folder is the one that the function gives where it gives one
    /// (the IDE's chooser shows no validation, so the rule is not asked; the dialog starts at the default).
    /// </summary>
    public BeFileChooser AddFolderChooserOption<TKey, TValue>(Expression<Func<TKey, TValue>> entry, string id, JetBrains.Util.FileSystemPath defaultPath,
      IconHostBase iconHost, Application.UI.Controls.FileSystem.ICommonFileDialogs commonFileDialogs, IList<JetBrains.Util.FileSystemPath> suggestedFolders,
      JetBrains.Util.FileSystemPath initialFolder, (Func<JetBrains.Util.FileSystemPath, bool> Rule, Rider.Model.UIAutomation.ValidationStates State)? validationRule,
      Func<JetBrains.Util.FileSystemPath> getDefaultPathString = null)
    {
      var defaultFolder = getDefaultPathString?.Invoke();
      return AddFolderChooserOption(entry, id, defaultFolder == null || defaultFolder.IsEmpty ? defaultPath : defaultFolder, iconHost, commonFileDialogs,
        suggestedFolders.Where(folder => folder != null).ToList());
    }
    /// <summary>The same, the dialog starting at the initial folder (the IDE's chooser shows no validation, so the rules are not asked).</summary>
    public BeFileChooser AddFolderChooserOption<TKey, TValue>(Expression<Func<TKey, TValue>> entry, string id, JetBrains.Util.FileSystemPath defaultPath,
      IconHostBase iconHost, Application.UI.Controls.FileSystem.ICommonFileDialogs commonFileDialogs, IList<JetBrains.Util.FileSystemPath> suggestedFolders,
      JetBrains.Util.FileSystemPath initialFolder, params (Func<JetBrains.Util.FileSystemPath, bool> Rule, Rider.Model.UIAutomation.ValidationStates State)[] validationRules) =>
      AddFolderChooserOption(entry, id, defaultPath, iconHost, commonFileDialogs, suggestedFolders);

    public BeSpinner AddIntOption<TKey>(Expression<Func<TKey, int>> entry, string text, int minValue = 0, int maxValue = int.MaxValue)
    {
      var spinner = new BeSpinner(text, minValue, maxValue);
      spinner.Value.Value = Math.Clamp(OptionsSettingsSmartContext.GetValue(entry), minValue, maxValue);
      spinner.Value.Change.Advise(Lifetime, value => OptionsSettingsSmartContext.SetValue(entry, Math.Clamp(value, minValue, maxValue)));
      AddControl(spinner);
      return spinner;
    }

    /// <summary>A check box of the entry (the schema of calculated settings is not asked here).</summary>
    public BeCheckbox AddBoolOption<TKey>(Expression<Func<TKey, bool>> entry, string text, bool valueModifiesWholeSettingsSet, JetBrains.Application.Settings.Calculated.Interface.ICalculatedSettingsSchema calculatedSettingsSchema) =>
      AddBoolOption(entry, text);

    public BeCheckbox AddBoolOption<TKey>(Expression<Func<TKey, bool>> entry, JetBrains.UI.RichText.RichText text) => AddBoolOption(entry, text.Text);

    /// <summary>A check box of the entry (the IDE's check box shows no tooltip; the whole settings set is not asked here).</summary>
    public BeCheckbox AddBoolOption<TKey>(Expression<Func<TKey, bool>> entry, JetBrains.UI.RichText.RichText text, string toolTip, bool valueModifiesWholeSettingsSet = false) =>
      AddBoolOption(entry, text.Text);

    /// <summary>A check box of the entry (the IDE's check box shows no tooltip).</summary>
    public BeCheckbox AddBoolOption<TKey>(Expression<Func<TKey, bool>> entry, string text, string toolTip) => AddBoolOption(entry, text);

    /// <summary>A comment under the options above it.</summary>
    public void AddCommentText(string text) => AddControl(CreateCommentText(text));

    /// <summary>
    /// A chooser of a file, the property's value, that the IDE's dialog of files picks or one of the
    /// suggested paths; the chosen path is written to the property, an empty one as the empty path
    /// (the IDE's chooser shows no validation, so the rules are not asked).
    /// </summary>
    public BeFileChooser AddFileChooserOption(DataFlow.IProperty<JetBrains.Util.FileSystemPath> property, string toolTip, JetBrains.Util.FileSystemPath defaultPath,
      IconHostBase iconHost, Application.UI.Controls.FileSystem.ICommonFileDialogs commonFileDialogs, JetBrains.Util.FileSystemPath initialFolder, bool onlyFolders,
      string filter, List<string> suggestions, params (Func<JetBrains.Util.FileSystemPath, bool> Rule, Rider.Model.UIAutomation.ValidationStates State)[] validationRules)
    {
      var chooser = new BeFileChooser(toolTip, defaultPath?.FullPath ?? "", suggestions);
      chooser.Path.Value = property.Value?.FullPath ?? "";
      chooser.Path.Change.Advise(Lifetime, path => property.Value = JetBrains.Util.FileSystemPath.TryParse(path));
      AddControl(chooser);
      return chooser;
    }

    /// <summary>A choice of the values of the entry's enum but the excluded ones, by name.</summary>
    public BeComboBox AddComboEnum<TKey, TEnum>(Expression<Func<TKey, TEnum>> entry, string text, params TEnum[] excluded) where TEnum : struct, Enum
    {
      var values = Enum.GetValues<TEnum>().Except(excluded).ToArray();
      var comboBox = new BeComboBox(text, values.Select(value => value.ToString()).ToList());
      comboBox.SelectedIndex.Value = Array.IndexOf(values, OptionsSettingsSmartContext.GetValue(entry));
      comboBox.SelectedIndex.Change.Advise(Lifetime, index =>
      {
        if (index >= 0 && index < values.Length) OptionsSettingsSmartContext.SetValue(entry, values[index]);
      });
      AddControl(comboBox);
      return comboBox;
    }
  }
}
