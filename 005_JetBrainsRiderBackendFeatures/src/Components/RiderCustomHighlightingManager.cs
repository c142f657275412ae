/*
 * Stands in for the default usage-highlighting service by turning a highlighting request into
 * protocol highlight entries. It sends one highlights message for each text control showing the
 * request's document. The entries are converted once, and the same list goes into every message.
 * The find-usages model is looked up from the current solution at construction and reused for each
 * request.
 */
using System;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.MelbeTra.Feature.Services.Navigation.CustomHighlighting;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.Rider.Model;
using JetBrains.TextControl.TextControlsManagement;

namespace JetBrains.Rider.Backend.Features.Components
{
  [SolutionComponent]
  public class RiderCustomHighlightingManager : IHighlightUsagesService, IHideImplementation<HighlightUsagesService>
  {
    private readonly ITextControlHost myTextControlHost;
    private readonly TextControlProperties myTextControlProperties;
    private readonly FindUsagesModel myFindUsagesHost;

    public RiderCustomHighlightingManager(
      ITextControlHost textControlHost,
      TextControlProperties textControlProperties,
      SolutionModel solutionModel)
    {
      myTextControlHost = textControlHost;
      myTextControlProperties = textControlProperties;
      myFindUsagesHost = solutionModel.GetCurrentSolution().GetFindUsagesHost();
    }

    public void ShowResults(CustomHighlightingRequest request)
    {
      // Each entry keeps its start and end offsets and only its kind is mapped; ToList forces the
      // whole conversion, so an unknown kind throws before any message is sent.
      var rdHighlights = request.Entries
        .Select(x =>
        {
          var tr = x.TextRange;
          return new RdLightUsage(tr.StartOffset, tr.EndOffset, ToRdUsageKind(x.Kind));
        })
        .ToList();

      // A document with no text controls produces no messages; an empty request still sends an
      // empty highlight list to each control.
      foreach (var textControlId in myTextControlHost.GetTextControlIds(request.Document))
      {
        myFindUsagesHost.Highlights(new RdHighlights(textControlId, rdHighlights));
      }
    }

    /// <summary>
    /// Maps each of the five known kinds to the protocol kind of the same name; any other value
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    private static RdUsageKind ToRdUsageKind(CustomHighlightingKind kind)
    {
      switch (kind)
      {
        case CustomHighlightingKind.Default:
          return RdUsageKind.Default;
        case CustomHighlightingKind.WriteAccess:
          return RdUsageKind.WriteAccess;
        case CustomHighlightingKind.ReadAccess:
          return RdUsageKind.ReadAccess;
        case CustomHighlightingKind.Probable:
          return RdUsageKind.Probable;
        case CustomHighlightingKind.Definition:
          return RdUsageKind.Definition;
      }

      throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
    }
  }
}
