// Stand-in for the vendor platform's CodeStylePage: an options page of a language's code style: its
// entries (each with the editor of its setting and its severity), the preview of the entry focused, and
// the notice of a config file that overrides them. The code model's detection of the formatting and the
// help pages (the IDE's browser) are not here: the detection finds nothing and the help opens nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.UIAutomation;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.EditorConfig;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle
{
  public class CodeStylePage : IOptionsPage
  {
    public CodeStylePage(Lifetime lifetime, IComponentContainer container, IEnumerable<ICodeStyleEntry> items)
    {
      Container = container;
      Items = items.ToList();
      PreviewViewModel = new Property<IAutomation>(lifetime, "PreviewViewModel");
      EditorConfigNotification = new Property<EditorConfigNotification>(lifetime, "EditorConfigNotification", new EditorConfigNotification(lifetime));
      ShouldShowAutoDetectAndConfigureFormattingTip = new Property<bool>(lifetime, "ShouldShowAutoDetectAndConfigureFormattingTip", ShowAutoDetectAndConfigureFormattingTip);
    }

    public IComponentContainer Container { get; }
    public IReadOnlyList<ICodeStyleEntry> Items { get; }
    public IProperty<IAutomation> PreviewViewModel { get; }
    public IProperty<EditorConfigNotification> EditorConfigNotification { get; }
    public bool ShowAutoDetectAndConfigureFormattingTip => true;
    public IProperty<bool> ShouldShowAutoDetectAndConfigureFormattingTip { get; }
    public ICommand GoToAutodetectHelp { get; } = new NoHelp();
    public ICommand GoToConfigureHelp { get; } = new NoHelp();

    /// <summary>Whether the page edits the settings of an open solution.</summary>
    public bool HasRealSolution() => Container.TryGetComponent<ISolution>() != null;

    public static void DoRunAutodetection(IDataContext context) { }

    /// <summary>The preview of the entry focused: its description, where it has one, by the product's factory of previews.</summary>
    public void HandleFocusedItem(ICodeStyleEntry entry)
    {
      var factory = Container.TryGetComponent<CodeStylePreviewViewModelFactory>();
      if (factory == null) return;
      PreviewViewModel.Value = entry is IHavePreview { PreviewData: { } data } ? factory.CreateDescriptionPreview(data) : factory.CreateNonePreview();
    }

    public bool OnOk() => true;

    private sealed class NoHelp : ICommand
    {
      public event EventHandler CanExecuteChanged { add { } remove { } }
      public bool CanExecute(object parameter) => true;
      public void Execute(object parameter) { }
    }
  }
}
