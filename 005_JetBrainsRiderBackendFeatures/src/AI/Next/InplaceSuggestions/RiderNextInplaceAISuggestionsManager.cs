/*
 * Keeps the base manager's document-change subscription in step with user settings and the
 * frontend. Four application-wide AI Assistant toggles are OR-ed into one live property: semantic
 * rename, comment change, member rename and test run suggestions. While that property is true, the
 * InsightsEnabled flag of the protocol's AINextModel subscribes to or unsubscribes from document
 * changes. So changes are watched only when at least one toggle is on and insights are enabled.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.changes;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Notifications;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions;
using JetBrains.MelbeTra.Feature.Services.AI.Options;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.Next.InplaceSuggestions
{
  [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class RiderNextInplaceAISuggestionsManager : InplaceAISuggestionsManagerBase
  {
    public RiderNextInplaceAISuggestionsManager([NotNull] ISolution solution,
      [NotNull] IThreading threading,
      [NotNull] ChangeManager changeManager,
      [NotNull] ITextControlManager textControlManager,
      [NotNull] DocumentManager documentManager) : base(
      solution,
      changeManager,
      textControlManager,
      documentManager)
    {
      var aiNextModel = solution.GetProtocolSolution().GetAINextModel();
      var contextBoundSettingsStoreLive =
        solution.GetSettingsStore().SettingsStore.BindToContextLive(this.myLifetime, ContextRange.ApplicationWide);
      // WhenTrue opens a nested lifetime each time the combined value turns true and ends it when
      // the value turns false. Ending it also drops the InsightsEnabled advice registered inside.
      PropertyBinding.Or(PropertyBinding.Or(PropertyBinding.Or(
        contextBoundSettingsStoreLive.GetValueProperty2<AIAssistantOptions,bool>(myLifetime, o => o.EnableSemanticRenameSuggestions, ApartmentForNotifications.Primary(threading)),
        contextBoundSettingsStoreLive.GetValueProperty2<AIAssistantOptions,bool>(myLifetime, o => o.EnableCommentChangeSuggestions, ApartmentForNotifications.Primary(threading))),
        contextBoundSettingsStoreLive.GetValueProperty2<AIAssistantOptions,bool>(myLifetime, o => o.EnableMemberRenameSuggestions, ApartmentForNotifications.Primary(threading))),
        contextBoundSettingsStoreLive.GetValueProperty2<AIAssistantOptions,bool>(myLifetime, o => o.EnableTestRunSuggestions, ApartmentForNotifications.Primary(threading))
      ).WhenTrue(myLifetime, lifetime =>
      {
          // When that lifetime ends, because every toggle was switched off, this unsubscribes even
          // if InsightsEnabled is still true.
          lifetime.TryOnTermination(UnsubscribeFromDocumentChanges);
        aiNextModel.InsightsEnabled.Advise(lifetime, value =>
        {
          if (value)
            SubscribeToDocumentChanges();
          else
            UnsubscribeFromDocumentChanges();
        });
      });
    }
  }
}
