/*
 * Exposes the backend's selected source and project items to PowerShell as plain strings and
 * supplies tab completion for them. A read returns the current item's name, or an empty string
 * when none is set. A write looks the name up, ignoring case, among the items the backend reports
 * and makes that item current. Both reads and writes clear the selection's LastItem first. Every
 * backend call is synchronous.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Core;
using JetBrains.Rider.PMC.PowerShell.Model;
using JetBrains.Rider.PMC.PowerShell.Util;

namespace JetBrains.Rider.PMC.PowerShell
{
    public class TerminalItemSelectionManager
    {
        private readonly RdPsModuleBackendModel _psModuleBackendModel;

        public TerminalItemSelectionManager(RdPsModuleBackendModel model)
        {
            _psModuleBackendModel = model;
        }

        [UsedImplicitly]
        public string SourceItem
        {
            get
            {
                // Reading also clears LastItem on the shared selection before the current name is
                // returned.
                _psModuleBackendModel.SelectedSourceItem.Value.LastItem.Value = null;
                return _psModuleBackendModel.SelectedSourceItem.Value.CurrentItem.Value?.Name ?? string.Empty;
            }
            set
            {
                // Fetches the item list from the backend on every set; a name with no match
                // becomes ArgumentException, and two items differing only in case make
                // SingleOrDefault throw. For example, "debug" selects an item named "Debug".
                var result = _psModuleBackendModel.GetAvailableSourceItems.Sync(Unit.Instance)
                    .SingleOrDefault(i => i.Name.Equals(value, StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException("Invalid source item");
                // LastItem is cleared before CurrentItem is assigned.
                _psModuleBackendModel.SelectedSourceItem.Value.LastItem.Value = null;
                _psModuleBackendModel.SelectedSourceItem.Value.CurrentItem.Value = result;
            }
        }

        [UsedImplicitly]
        public string ProjectItem
        {
            get
            {
                _psModuleBackendModel.SelectedProjectItem.Value.LastItem.Value = null;
                return _psModuleBackendModel.SelectedProjectItem.Value.CurrentItem.Value?.Name ?? string.Empty;
            }
            set
            {
                // Same lookup as SourceItem, but against the project item list.
                var result = _psModuleBackendModel.GetAvailableProjectItems.Sync(Unit.Instance)
                        .SingleOrDefault(i => i.Name.Equals(value, StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException("Invalid project item");
                _psModuleBackendModel.SelectedProjectItem.Value.LastItem.Value = null;
                _psModuleBackendModel.SelectedProjectItem.Value.CurrentItem.Value = result;
            }
        }

        /// <summary>
        /// Sends the partial word to the backend and converts each returned result into a
        /// PowerShell CompletionResult through FromRd.
        /// </summary>
        [UsedImplicitly]
        public IEnumerable<System.Management.Automation.CompletionResult> CompleteSourceItem(string wordToComplete) =>
            _psModuleBackendModel.CompleteSourceItem.Sync(new CompletionArguments(wordToComplete))
                .Select(r => r.FromRd());

        [UsedImplicitly]
        public IEnumerable<System.Management.Automation.CompletionResult> CompleteProjectItem(string wordToComplete) =>
            _psModuleBackendModel.CompleteProjectItem.Sync(new CompletionArguments(wordToComplete))
                .Select(r => r.FromRd());
    }
}
