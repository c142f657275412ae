/*
 * Keeps the frontend spell checker model in step with the user-editable settings layers and serves
 * the edit-dictionary dialog. When layers are added or removed, a grouping event rebuilds the list
 * of non-default layers ordered by priority and queues its publication. Each published layer
 * routes add-word and remove-word calls into its own settings store. When the frontend opens the
 * dialog, the current ignored words and layers are filled in, and a save is written either to one
 * layer or to the solution settings. The model is then handed to the spell service backend and
 * cleared from it when the lifetime ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Settings;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Settings.Utils;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Application.Settings.UserInterface;
using JetBrains.MelbeTra.Features.ReSpeller.Settings;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
    [SolutionComponent]
    public class RiderSpellCheckerModelWatcher
    {
        public RiderSpellCheckerModelWatcher(Lifetime lifetime,
            ISolution solution, RiderSpellServiceBackend riderSpellServiceBackend,
            UserFriendlySettingsLayers userFriendlySettingsLayers,
            IShellLocks shellLocks)
        {
            var model = solution.GetProtocolSolution().GetSpellCheckerModel();
            // Layer changes that arrive within the 100 ms period collapse into a single rebuild.
            var updateDictionaryLayers = shellLocks.CreateGroupingEvent(lifetime, "Spell checking dictionary layers changed",
                period: TimeSpan.FromMilliseconds(100),
                action: () =>
                {
                    var layers = userFriendlySettingsLayers.UserEditableLayers.Where(x => !x.IsDefault).OrderBy(x => x.Priority).ToArray();
                    // Publishing to the protocol model is queued through the shell locks rather
                    // than done inside the grouping event's action.
                    shellLocks.Queue(lifetime, "Pass new spell checking dictionary layers to frontend", () =>
                    {
                        model.DictionaryLayers.Value = layers.Select(layer =>
                        {
                            var rdLayer = new RdDictionaryLayer(RdStringUtil.ConvertLayer(layer));
                            rdLayer.AddWord.SetVoid(word => layer.SettingsStoreContext.AddIgnoredWord(word));
                            rdLayer.RemoveWord.SetVoid(word => layer.SettingsStoreContext.RemoveIgnoredWord(word));
                            return rdLayer;
                        }).ToList();
                    });
                });

            userFriendlySettingsLayers.UserEditableLayers.AddRemove.Advise(lifetime, _ => updateDictionaryLayers.FireIncoming());

            model.EditDictionaryDialog.ViewNotNull(lifetime, (dialogLifetime, dialog) =>
            {
                var settings = solution.GetSettingsStore();
                var ignoredWords = settings.GetIgnoredWords();
                // This array is captured when the dialog opens. It fixes the order of the layers
                // sent in the content, and LayerIndex in a save refers to that same order.
                var layers = userFriendlySettingsLayers.UserEditableLayers.Where(x => !x.IsDefault).OrderBy(x => x.Priority).ToArray();
                var content = new EditDictionaryDialogContent(ignoredWords.ToList(), layers.Select(RdStringUtil.ConvertLayer).ToList());
                dialog.Content.Value = content;
                // Given layers [A with priority 1, B with priority 5], a save with LayerIndex 1
                // replaces B's ignored words. With a null index the words replace the solution
                // store's ignored words. ToHashSet drops repeated words in both cases.
                dialog.Save.SetSync((_, req) =>
                {
                    if (req.LayerIndex != null)
                    {
                        layers[req.LayerIndex.Value].SettingsStoreContext.SetIgnoredWords(req.Words.ToHashSet());
                    }
                    else
                    {
                        settings.SetIgnoredWords(req.Words.ToHashSet());
                    }

                    return Unit.Instance;
                });
            });
            riderSpellServiceBackend.SpellCheckerModel.Value = model;
            // Clearing the property ends the backend's dictionary sync for this model.
            lifetime.OnTermination(() => riderSpellServiceBackend.SpellCheckerModel.Value = null);

        }
    }
}
