/*
 * Declares the service that shows view-model dialogs and windows, plus open, save and directory
 * pickers. Each picker reports a DotCoverDialogResult and hands back the chosen path through an
 * out parameter.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Util;

namespace JetBrains.dotCover.ViewModels.Interface.Dialogs
{
  /// <summary>
  /// Implementations of this component interface are marked as not requiring instantiation.
  /// </summary>
  [DerivedComponentsInstantiationRequirement(InstantiationRequirement.NotRequired)]
  public interface IDotCoverDialogService
  {
    DotCoverDialogResult ShowDialog([NotNull] IDialogViewModel viewModel);

    /// <summary>
    /// Unlike ShowDialog, this returns no result to the caller.
    /// </summary>
    void ShowWindow([NotNull] IDialogViewModel viewModel);

    DotCoverDialogResult ShowOpenFileDialog(
      [NotNull] string title,
      [NotNull] IReadOnlyList<FileTypeFilter> filters,
      [CanBeNull] FileSystemPath initialDirectory,
      out FileSystemPath filePath);

    DotCoverDialogResult ShowSaveFileDialog(
      [NotNull] string title,
      [NotNull] IReadOnlyList<FileTypeFilter> filters,
      [CanBeNull] FileSystemPath initialDirectory,
      out FileSystemPath filePath);

    DotCoverDialogResult ShowChooseDirectoryDialog(
      [NotNull] string title,
      [CanBeNull] FileSystemPath initialDirectory,
      out FileSystemPath directoryPath);
  }
}
