/*
 * Composes a bare component container with the configurator presentation, the history settings
 * type found by name, a settings store and a stub dialog service, then drives new and existing
 * edits. The stub's Result decides every dialog's outcome, so the test sets it before each call.
 * The history is seeded with one serialized recent configuration, which an accepted new edit must
 * return.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application.Components;
using JetBrains.Application.Settings;
using JetBrains.dotCover.Core.ProfilerConfigurator;
using JetBrains.dotCover.EntryPoints.Common.Assembler;
using JetBrains.dotCover.Model.Interface.History;
using JetBrains.dotCover.Model.Interface.Settings;
using JetBrains.dotCover.ViewModels.Interface;
using JetBrains.dotCover.ViewModels.Interface.Dialogs;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Xunit;

public class PresentationTests
{
  // The standalone application's windows, which hand the dialogs' results back; not in the repository.
  private sealed class Windows : IDotCoverDialogService
  {
    /// <summary>
    /// Returned by ShowDialog for every view model; the file and folder dialogs throw
    /// NotSupportedException, so any call to them fails the test.
    /// </summary>
    public DotCoverDialogResult Result;
    public DotCoverDialogResult ShowDialog(IDialogViewModel viewModel) => Result;
    public void ShowWindow(IDialogViewModel viewModel) { }
    public DotCoverDialogResult ShowOpenFileDialog(string title, IReadOnlyList<FileTypeFilter> filters, FileSystemPath initialDirectory, out FileSystemPath filePath) => throw new NotSupportedException();
    public DotCoverDialogResult ShowSaveFileDialog(string title, IReadOnlyList<FileTypeFilter> filters, FileSystemPath initialDirectory, out FileSystemPath filePath) => throw new NotSupportedException();
    public DotCoverDialogResult ShowChooseDirectoryDialog(string title, FileSystemPath initialDirectory, out FileSystemPath directoryPath) => throw new NotSupportedException();
  }

  // The configurator's presentation, created by the shell: an accepted dialog gives the recent
  // configuration it offers, a cancelled one none; a cancelled edit gives back the source.
  [Fact]
  public void ConfiguratorGivesTheAcceptedConfigurationOnly()
  {
    using var definition = Lifetime.Define();
    var container = new ComponentContainer(definition.Lifetime, "Test shell");
    var windows = new Windows();
    container.Register(windows);
    // Looked up by its full name in the assembly of HistorySettingsKey.
    var historySettings = typeof(JetBrains.dotCover.Model.Settings.HistorySettingsKey).Assembly.GetType("JetBrains.dotCover.Model.Settings.HistorySettings");
    container.RegisterTypes(new[] { typeof(ProfilerConfiguratorPresentation), historySettings, typeof(SettingsStore) });
    // Compose runs after all registrations.
    container.Compose();
    var recent = new CoverageConfiguration("Standalone", "/bin/app", "-x", "/tmp");
    container.GetComponent<IHistorySettings>().SetRecentConfigurationsString(RecentConfigurationsSerializer.Serialize(new[] { recent }));
    var presentation = container.GetComponent<IProfilerConfiguratorPresentation>();

    windows.Result = DotCoverDialogResult.Accepted;
    Assert.True(presentation.EditNewConfiguration(out var accepted));
    // Compared with Equal, so a configuration equal to the seeded one passes.
    Assert.Equal(recent, accepted);

    windows.Result = DotCoverDialogResult.Canceled;
    Assert.False(presentation.EditNewConfiguration(out var none));
    Assert.Null(none);
    var source = new CoverageConfiguration("Standalone", "/bin/other", "", "");
    Assert.False(presentation.EditExistingConfiguration(source, out var unchanged));
    // Same requires the very instance passed in, not an equal copy.
    Assert.Same(source, unchanged);
  }
}
