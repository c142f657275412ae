/*
 * Shows an inspection severity picker on the frontend over the Rd protocol and stores the user's
 * choice in settings. Under a read lock tied to the text control's lifetime, it resolves the
 * severity item and the file's current severity, with EditorConfig taken into account. It then
 * builds the ordered list of choices and the list of editable settings layers and sends both in a
 * synchronous dialog request. The reply holds optional indices into those two lists, so the order
 * in which they are built here must match how the reply is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.UserInterface;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Components;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Settings.Utils;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Intentions.Options;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Inspections;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Inspections;
using JetBrains.TextControl;
using JetBrains.Util;
using Severity = JetBrains.MelbeTra.Feature.Services.Daemon.Severity;

namespace JetBrains.Rider.Backend.Features.Settings
{
    [SolutionComponent]
    internal class RiderConfigurableSeverityChangeWindowProvider : IConfigurableSeverityChangeWindowProvider
    {
        private readonly RiderInspectionHost myHost;

        public RiderConfigurableSeverityChangeWindowProvider(RiderInspectionHost host)
        {
            myHost = host;
        }

        public void ShowSeverityWindow(HighlightingSettingsManager settingsManager, IPsiSourceFile sourceFile, string severityId, IUIApplicationSimple uiApplication, ISolution solution, ITextControl textControl)
        {
            // The work runs now if a read lock is available and is queued otherwise, and it is
            // bound to the text control's lifetime.
            solution.Locks.ExecuteOrQueueReadLock(textControl.Lifetime, "RiderConfigurableSeverityWindow::Show", () =>
            {
                var item = settingsManager.TryGetSeverityItem(severityId);
                var selectedSeverity = settingsManager.GetConfigurableSeverity(severityId, sourceFile, sourceFile.GetLazySettingsStoreWithEditorConfig(solution));
                // An unknown severityId shows no dialog at all; the current severity is resolved
                // before this check but is not used in that case.
                if (item == null)
                    return;

                var title = $"{item.FullTitle}:";

                // This flag gates only the ERROR entry below; when the item's solution analysis
                // mode is Disabled the picker offers four choices.
                var supportsDoNotShowSeverity = item.SolutionAnalysisMode != SolutionAnalysisMode.Disabled;

                // Default layers are excluded and the rest are sorted by ascending priority,
                // because result.SelectedLayer is an index into this exact array.
                var settingsLayers = Shell.Instance.GetComponent<UserFriendlySettingsLayers>().UserEditableLayers.Where(x => !x.IsDefault).OrderBy(x => x.Priority).ToArray();

                // The position in this list is the index exchanged with the frontend: DO_NOT_SHOW
                // 0, HINT 1, SUGGESTION 2, WARNING 3, and ERROR 4 when it is added.
                var severityElements = new List<SeverityElement>
                {
                    new SeverityElement(new EnumWithValue((int) Severity.DO_NOT_SHOW, Strings.DoNotShow_EnumText), new RdColor(255, 197, 198, 197)),
                    new SeverityElement(new EnumWithValue((int) Severity.HINT, Strings.Hint_EnumText), new RdColor(255, 154, 255, 214)),
                    new SeverityElement(new EnumWithValue((int) Severity.SUGGESTION, Strings.Suggestion_EnumText), new RdColor(255, 171, 248, 174)),
                    new SeverityElement(new EnumWithValue((int) Severity.WARNING, Strings.Warning_EnumText), new RdColor(255, 252, 196, 165))
                };
                if (supportsDoNotShowSeverity)
                {
                    severityElements.Add(new SeverityElement(new EnumWithValue((int) Severity.ERROR, Strings.Error_EnumText), new RdColor(255, 239, 162, 162)));
                }

                // For example, a current severity of WARNING gives index 3; a severity missing
                // from the list, such as ERROR when it was not added, gives -1.
                var selectedSeverityIndex = severityElements.FindIndex(it => it.Value.Value == (int) selectedSeverity);

                // Sync blocks this thread until the frontend replies; both timeouts are
                // TimeSpan.MaxValue, so waiting on the user never times out.
                var result = myHost.InspectionsModel.ShowSeverityDialog.Sync(
                    new ShowSeveritySelectionDialogModel(
                        title,
                        severityElements,
                        settingsLayers.ToList(it => RdStringUtil.ConvertLayer(it)),
                        selectedSeverityIndex), new RpcTimeouts(TimeSpan.MaxValue, TimeSpan.MaxValue));

                // No selected severity means the dialog was dismissed, and no setting is written.
                if (!result.SelectedSeverity.HasValue)
                    return;

                // Without a chosen layer, the value is written through the source file's own
                // settings store.
                IContextBoundSettingsStore settingsStore = sourceFile.GetSettingsStore();
                if (result.SelectedLayer.HasValue)
                {
                    settingsStore = settingsLayers[result.SelectedLayer.Value].SettingsStoreContext;
                }
                // The stored value is keyed by severityId and is cast back from the int carried in
                // the chosen element.
                settingsStore.SetIndexedValue(HighlightingSettingsAccessor.InspectionSeverities, severityId, (Severity) severityElements[result.SelectedSeverity.Value].Value.Value);
            });
        }
    }
}
