/*
 * Presents parameter info to the client over the protocol. While the view model's visual elements
 * are installed, each editor handler's current context becomes a list of signature presentations,
 * which is written into that handler's client model. Each later change of the active signature
 * writes it again with a visible window. The abstract base does all the binding; subclasses only
 * shape the window through StartIndex, EndIndex and OnActiveSignatureChanged. myMaxIndex and
 * myEndIndex are reset for each new context and read by those window members.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.Automation;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.ParameterInfo;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ParameterInfo
{
  /// <summary>
  /// Default view for ParameterInfoViewModel; every behavior comes from the base class.
  /// </summary>
  [View(ViewKind.Document)]
  public class RiderParameterInfoView : RiderParameterInfoViewBase,
    IView<ParameterInfoViewModel>
  {
    public RiderParameterInfoView(ParameterInfoViewModelBase viewModel,
      SolutionModel solutionModel,
      ITextAttributesKeyProvider textAttributesKeyProvider,
      IProtocol protocol,
      ILogger logger) : base(logger, viewModel, solutionModel, textAttributesKeyProvider)
    {
    }
  }

  public abstract class RiderParameterInfoViewBase : IViewModelPresenter
  {
    protected readonly ILogger myLogger;

    private readonly ParameterInfoViewModelBase myViewModel;
    private readonly SolutionModel mySolutionModel;
    private readonly Lifetime myLifetime;
    [NotNull] private readonly ITextAttributesKeyProvider myTextAttributesKeyProvider;

    /// <summary>
    /// Both hold the signature count of the current context and are overwritten each time a new
    /// context arrives.
    /// </summary>
    private int myEndIndex;
    private int myMaxIndex;

    protected RiderParameterInfoViewBase(
      ILogger logger, 
      ParameterInfoViewModelBase viewModel, 
      SolutionModel solutionModel,
      [NotNull] ITextAttributesKeyProvider textAttributesKeyProvider)
    {
      myLogger = logger;
      myViewModel = viewModel;
      mySolutionModel = solutionModel;
      myTextAttributesKeyProvider = textAttributesKeyProvider;
      myLifetime = myViewModel.LifetimeDefinition.Lifetime;

      // The close handler runs when the view model's own lifetime terminates, so closing follows
      // that lifetime.
      myLifetime.OnTermination(() =>
      {
        myViewModel.OnCloseHandler(null, EventArgs.Empty);
      });
    }

    protected virtual int StartIndex
    {
      get { return 0; }
    }

    protected virtual int EndIndex
    {
      get { return myEndIndex; }
    }

    protected int MaxIndex
    {
      get { return myMaxIndex; }
    }

    void IViewModelPresenter.Bind(ILifetime lt)
    {
      // This server-to-client property is cleared when any handler's lifetime ends.
      var parameterInfoProperty =
        mySolutionModel.ParameterInfoContextsModel.serverForClient;

      // The body runs only while VisualElementsInstalled is true, under lifetime lt.
      myViewModel.VisualElementsInstalled.Advise_When(lt, b =>
      {
        var models = myViewModel.ParameterInfoContextModelPI.GetModels(
            myViewModel.FrontendBackendModel
              .ClientParameterInfoContexts);

        myViewModel.EditorParameterInfoHandlers.View(lt, (l, id, editorParameterInfoHandler) =>
        {
          // The client model is looked up by the handler's id, so each handler writes to its own
          // model.
          var model = models.Value[id];

          // Runs for each new parameter info context with a lifetime that ends when the context is
          // replaced, which also drops the nested subscription below.
          void toggle(Lifetime lifetime, IParameterInfoContext ctx)
          {
            var activeSignatureIndex = myViewModel.ActiveSignature.Value;

            myLogger.Trace("Viewing new context with matched signature {0}", activeSignatureIndex);
            var signaturePresentations = 
              ParameterInfoUtils.GetSignaturePresentations(
                myViewModel.Settings, 
                ctx,
                myTextAttributesKeyProvider);

            // The window starts by covering every signature; for example, 5 signatures give
            // MaxIndex 5 and EndIndex 5.
            myMaxIndex = signaturePresentations.Count();
            myEndIndex = myMaxIndex;

            var range =
              ParameterInfoUtils.GetRange(editorParameterInfoHandler, ctx);

            // This first write uses the raw active index and no window range. Later writes pass
            // the index mapped by OnActiveSignatureChanged together with the StartIndex..EndIndex
            // range.
            model.Context.Value =
              ParameterInfoUtils.ToProtocolContext(
                signaturePresentations, 
                range, 
                activeSignatureIndex,
                null);

            // Fires only for changes that carry a new value, until the context lifetime ends.
            myViewModel.ActiveSignature.Change.Advise_HasNew(lifetime, args =>
            {
              var activeSignatureIx = args.New;
              myLogger.Trace("Viewing new active signature {0}", activeSignatureIx);

              var outputIndex = OnActiveSignatureChanged(activeSignatureIx);
              model.Context.Value = ParameterInfoUtils.ToProtocolContext(
                signaturePresentations, range, outputIndex, new JetBrains.Rider.Model.Range(StartIndex, EndIndex));
            });
          }

          editorParameterInfoHandler.ParameterInfoContext.View(l, toggle);
          l.OnTermination(() =>
          {
            // When a handler goes away, the shared server-side property is reset to null.
            parameterInfoProperty.Value = null;
          });
        });
      });
    }

    /// <summary>
    /// Converts signature index from the VM representation to the view representation.
    /// Concrete views use this hook to get the view index for the signature
    /// to render the new currently active one
    /// </summary>
    /// <param name="activeSignatureIndex">Signature index in the VM.</param>
    /// <returns>A cell index where the signature should be rendered</returns>
    protected virtual int OnActiveSignatureChanged(int activeSignatureIndex)
    {
      return activeSignatureIndex;
    }
  }

  [View(ViewKind.Document)]
  public class RiderParameterInfoViewWithLimitedNumberOfSignatures : RiderParameterInfoViewBase,
    IView<ParameterInfoViewModelWithLimitedNumberOfSignatures>
  {
    private readonly int myMaxCandidates;
    /// <summary>
    /// First signature index of the visible window; only OnActiveSignatureChanged moves it.
    /// </summary>
    private int myStartPointer;

    public RiderParameterInfoViewWithLimitedNumberOfSignatures(
      ParameterInfoViewModelWithLimitedNumberOfSignatures viewModel,
      SolutionModel solutionModel,
      ITextAttributesKeyProvider textAttributesKeyProvider,
      IProtocol protocol,
      ILogger logger) : base(logger, viewModel, solutionModel, textAttributesKeyProvider)
    {
      myMaxCandidates = viewModel.MaxCandidates;
    }

    protected override int StartIndex
    {
      get { return myStartPointer; }
    }

    protected override int EndIndex
    {
      // The end is exclusive and capped at MaxIndex. With start 4, MaxCandidates 3 and 5
      // signatures, the end is 5, not 7.
      get { return (myStartPointer + myMaxCandidates >= MaxIndex) ? MaxIndex : myStartPointer + myMaxCandidates; }
    }

    protected override int OnActiveSignatureChanged(int activeSignatureIndex)
    {
      // -1 means no active signature, so the window returns to the beginning.
      if (activeSignatureIndex == -1)
      {
        myStartPointer = 0;
        return 0;
      }

      var shift = 0;
      // Scroll forward just enough to make the active index the last visible one. With start 0,
      // MaxCandidates 3 and 5 signatures, index 4 meets EndIndex 3, so the shift is 2 and the
      // start becomes 2.
      if (activeSignatureIndex >= EndIndex)
      {
        shift = activeSignatureIndex - EndIndex + 1;
      }
      else if (activeSignatureIndex < StartIndex)
      {
        // Scroll back so the active index becomes the first visible one; here the shift is
        // negative.
        shift = activeSignatureIndex - StartIndex;
      }

      myStartPointer += shift;
      // A negative start is logged with its inputs and clamped to 0.
      if (myStartPointer < 0)
      {
        myLogger.Error("Negative start pointer set to 0. Signature index {0}, old start index {1}, shift {2}",
          activeSignatureIndex, StartIndex, shift);
        myStartPointer = 0;
      }

      // Gives the position inside the window: in the example above, 4 - 2 = 2. The modulo keeps
      // the result below myMaxCandidates.
      return (activeSignatureIndex - myStartPointer) % myMaxCandidates;
    }
  }

  /// <summary>
  /// Adds nothing to the base, so the window spans all signatures and indices pass through
  /// unchanged.
  /// </summary>
  [View(ViewKind.Document)]
  public class RiderParameterInfoViewWithOneCandidate : RiderParameterInfoViewBase,
    IView<ParameterInfoViewModelWithOneCandidate>
  {
    public RiderParameterInfoViewWithOneCandidate(
      ParameterInfoViewModelBase viewModel,
      SolutionModel solutionModel,
      ITextAttributesKeyProvider textAttributesKeyProvider,
      IProtocol protocol,
      ILogger logger) : base(logger, viewModel, solutionModel, textAttributesKeyProvider)
    {
    }
  }
}
