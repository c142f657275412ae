/*
 * Builds the parameter-info popup data sent to the frontend. GetSignaturePresentations turns each
 * candidate in the context into a CachedSignaturePresentation. For each one it works out the
 * active parameter, formats the decorated signature and the descriptions as width-limited rich
 * text, and converts them to attributed text models. ToProtocolContext then takes those
 * presentations, optionally only a window of them, together with a document range moved into
 * frontend offsets, and packs them into a ParameterInfoContext. A solution component also swaps
 * the global parameter-info text styles between a dark and a light table whenever the IDE theme
 * reports a new value.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.UI.Theming;
using JetBrains.DataFlow;
using JetBrains.DocumentModel;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Completion.SummaryInfo;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Themes;
using JetBrains.RdBackend.Common.Features.Util;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.ParameterInfo;
using JetBrains.MelbeTra.Psi;
using JetBrains.UI.RichText;
using JetBrains.Util.Media;

namespace JetBrains.Rider.Backend.Features.ParameterInfo
{
  /// <summary>
  /// Formatted result for one candidate, produced by ToSignaturePresentation and later turned into
  /// a protocol item by ToProtocolSignatureItems.
  /// </summary>
  public struct CachedSignaturePresentation
  {
    [NotNull]
    public readonly RichAttributedTextBlockModel SignatureText;

    /// <summary>
    /// Null when neither the signature description nor the active-parameter description produced
    /// any lines.
    /// </summary>
    [CanBeNull]
    public readonly RichAttributedTextBlockModel DescriptionText;

    public readonly bool IsObsolete;
    /// <summary>
    /// Filled from candidate.IsFilteredOut, not from a separate enabled flag.
    /// </summary>
    public readonly bool IsDisabled;
    /// <summary>
    /// The candidate's argument index after it has been clamped to the named-argument boundary in
    /// ToSignaturePresentation.
    /// </summary>
    public readonly int ActiveParameter;

    public CachedSignaturePresentation([NotNull] RichAttributedTextBlockModel signatureText,
      [CanBeNull] RichAttributedTextBlockModel descriptionText, bool isObsolete, bool isDisabled,
      int activeParameter)
    {
      SignatureText = signatureText;
      DescriptionText = descriptionText;
      IsObsolete = isObsolete;
      IsDisabled = isDisabled;
      ActiveParameter = activeParameter;
    }
  }

  public static class ParameterInfoUtils
  {
    /// <summary>
    /// Text is wrapped at 100 characters. The signature has no line cap, the signature description
    /// is cut to 4 lines and the active parameter's description to 2.
    /// </summary>
    private const int MaxLineWidthCharacters = 100;
    private const int MaxLineNumber = 4;
    private const int MaxParameterDescriptionLineNumber = 2;

    /// <summary>
    /// The array keeps the order of parameterInfoContext.Candidates, so an active-signature index
    /// given to ToProtocolContext refers to positions in this array.
    /// </summary>
    public static CachedSignaturePresentation[] GetSignaturePresentations(
      ParameterInfoSettings settings, IParameterInfoContext parameterInfoContext,
      ITextAttributesKeyProvider textAttributesKeyProvider)
    {
      var signatures = new List<CachedSignaturePresentation>();
      foreach (var candidate in parameterInfoContext.Candidates)
      {
        var currentParameterIndex = parameterInfoContext.GetArgument(candidate);
        signatures.Add(ToSignaturePresentation(candidate, parameterInfoContext, settings, currentParameterIndex,
          textAttributesKeyProvider));
      }

      return signatures.ToArray();
    }

    private static CachedSignaturePresentation ToSignaturePresentation(ICandidate candidate,
      IParameterInfoContext context, ParameterInfoSettings settings, int currentParamIndex,
      ITextAttributesKeyProvider textAttributesKeyProvider)
    {
      // When the candidate reports a named-argument index (>= 0) and the caret argument is at or
      // past it, the index is clamped to it. For example, named index 2 with current 4 gives 2,
      // and current 1 stays 1. A named index of -1 leaves the current index unchanged.
      candidate.GetParametersInfo(out var parameters, out var relativeNamedArgIndex);
      currentParamIndex = relativeNamedArgIndex >= 0 && currentParamIndex >= relativeNamedArgIndex
        ? relativeNamedArgIndex
        : currentParamIndex;

      // Besides the text, this returns parameterOffsets and extensionMethodInfo, which
      // GetActiveParameterDescription below needs. The signature must therefore be built before
      // the parameter description.
      var signature = InvocablePresentationUtils.GetDecoratedSignatureText(candidate, context.NamedArguments, settings,
        currentParamIndex, out var parameterOffsets, out var extensionMethodInfo);
      // int.MaxValue as the line limit means the signature is only wrapped, never cut short.
      var signatureRichTextBlock = RiderRichTextBlockFormatter.Format(signature, MaxLineWidthCharacters, int.MaxValue);

      RichTextBlock parameterDescription;
      // One block collects the signature description and then the active parameter's description,
      // in that order. Null or empty parts add nothing.
      var descriptionRichTextBlock = new RichTextBlock();
      var signatureDescription = InvocablePresentationUtils.GetSignatureDescription(candidate, settings);
      if (signatureDescription?.Lines is {Count: > 0})
      {
        descriptionRichTextBlock.AddLines(RiderRichTextBlockFormatter.Format(signatureDescription,
          MaxLineWidthCharacters, MaxLineNumber));
      }

      parameterDescription = InvocablePresentationUtils.GetActiveParameterDescription(candidate, parameters,
        currentParamIndex, parameterOffsets, extensionMethodInfo);
      if (parameterDescription?.Lines is {Count: > 0})
      {
        descriptionRichTextBlock.AddLines(
          RiderRichTextBlockFormatter.Format(parameterDescription, MaxLineWidthCharacters,
            MaxParameterDescriptionLineNumber));
      }

      // An empty combined block becomes a null DescriptionText, so no blank description is sent.
      return new CachedSignaturePresentation(signatureRichTextBlock.ToRichAttributedTextBlockModel(textAttributesKeyProvider),
        descriptionRichTextBlock.Lines.Count > 0
          ? descriptionRichTextBlock.ToRichAttributedTextBlockModel(textAttributesKeyProvider)
          : null,
        candidate.IsObsolete, candidate.IsFilteredOut, currentParamIndex);
    }

    /// <summary>
    /// Returns the context's document range with its start moved one character left. When a handler
    /// with a protocol-synchronized document is present, both ends are converted to frontend
    /// offsets. Otherwise backend offsets are returned.
    /// </summary>
    public static Range GetRange([CanBeNull] EditorParameterInfoHandler editorParameterInfoHandler,
      IParameterInfoContext ctx)
    {
      var docRange = ctx.Range;
      // The range of docRange might be a little weird because of the incomplete invocation and the bracket completed
      // on the frontend, however, we should be accurate as the expression parsing seems to use the same document.
      var offset = Math.Max(docRange.StartOffset.Offset - 1, 0);
      // Example: a context range 10..25 gives 9..25. A range that starts at 0 stays at 0 because
      // of the Math.Max clamp.
      var rangeModel = new Range(offset, docRange.EndOffset.Offset);
      // A null handler, or a document with no synchronizer, leaves rangeModel in backend offsets.
      var protocolDocumentSynchronizer = editorParameterInfoHandler?.TextControl.Document.GetProtocolSynchronizerSafe();
      if (protocolDocumentSynchronizer is not null)
      {
        rangeModel = new Range(protocolDocumentSynchronizer.RangeAdjuster.AdjustOffsetForFrontend(offset),
          protocolDocumentSynchronizer.RangeAdjuster.AdjustOffsetForFrontend(docRange.EndOffset.Offset));
      }

      return rangeModel;
    }

    /// <summary>
    /// Convenience path that computes the range and all presentations from scratch and sends the
    /// whole list, with no window.
    /// </summary>
    public static ParameterInfoContext ToProtocolContext([CanBeNull] EditorParameterInfoHandler editorParameterInfoHandler,
      ParameterInfoSettings settings, int activeSignatureIdx,
      IParameterInfoContext parameterInfoContext, ITextAttributesKeyProvider textAttributesKeyProvider)
    {
      var rangeModel = GetRange(editorParameterInfoHandler, parameterInfoContext);

      CachedSignaturePresentation[] signatures;
      signatures = GetSignaturePresentations(settings, parameterInfoContext, textAttributesKeyProvider);
      return ToProtocolContext(signatures, rangeModel, activeSignatureIdx);
    }

    /// <summary>
    /// Walks presentations from From up to, but not including, To of showingParameterInfo, or over
    /// the whole array when it is null. activeSignatureIdx counts from the window start, so only
    /// the item at minIndex + activeSignatureIdx keeps its description. Example: window 3..6 with
    /// index 1 attaches a description only to item 4. An index of -1 attaches none.
    /// </summary>
    private static List<SignatureItemModel> ToProtocolSignatureItems(CachedSignaturePresentation[] presentations,
      int activeSignatureIdx, Range showingParameterInfo = null)
    {
      var minIndex = showingParameterInfo?.From ?? 0;
      var maxIndex = showingParameterInfo?.To ?? presentations.Length;
      var result = new List<SignatureItemModel>();
      for (int i = minIndex; i < maxIndex; i++)
      {
        var presentation = presentations[i];
        var signatureText = presentation.SignatureText;
        var descriptionText = activeSignatureIdx + minIndex == i ? presentation.DescriptionText : null;
        result.Add(new RichTextRawSignatureItem(signatureText, descriptionText, presentation.ActiveParameter,
          presentation.IsObsolete, presentation.IsDisabled));
      }

      return result;
    }

    public static ParameterInfoContext ToProtocolContext(CachedSignaturePresentation[] presentations, Range range,
      int activeSignatureIdx, Range showingParameterInfo = null)
    {
      var signature = ToProtocolSignatureItems(presentations, activeSignatureIdx, showingParameterInfo);

      // -1 means no active signature and is sent as null. Any other value is passed on unchanged,
      // still relative to the window.
      return new ParameterInfoContext(signature, activeSignatureIdx != -1 ? activeSignatureIdx : null, range);
    }
  }

  /// <summary>
  /// Each time the current theme reports a new value, it replaces the process-wide
  /// DeclaredElementPresenterTextStyles.ParameterInfo. Dark selects the dark table and every other
  /// theme selects the light one. The subscription lasts as long as the component's lifetime.
  /// </summary>
  [SolutionComponent]
  public class RiderDeclaredElementPresenterTextStylesThemeSelector
  {
    /// <summary>
    /// Foreground colour per presentation part kind for non-dark themes. It covers the same ten
    /// part kinds as the dark table.
    /// </summary>
    private static readonly DeclaredElementPresenterTextStyles ourRiderParameterInfoLightTheme =
      new DeclaredElementPresenterTextStyles()
        .SetStyle(DeclaredElementPresentationPartKind.Keyword,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0x0000E0)))
        .SetStyle(DeclaredElementPresentationPartKind.Identifier,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0x00008B)))
        .SetStyle(DeclaredElementPresentationPartKind.MethodName,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0xFF0000)))
        .SetStyle(DeclaredElementPresentationPartKind.NamespaceName,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0x00008B)))
        .SetStyle(DeclaredElementPresentationPartKind.TypeName,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0x800080)))
        .SetStyle(DeclaredElementPresentationPartKind.FieldName,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0x008B8B)))
        .SetStyle(DeclaredElementPresentationPartKind.RemarkElement,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0x00008B)))
        .SetStyle(DeclaredElementPresentationPartKind.TypeParameterName,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0x800080)))
        .SetStyle(DeclaredElementPresentationPartKind.Parameter,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0xFF00FF)))
        .SetStyle(DeclaredElementPresentationPartKind.ExceptionReference,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0xA31515)));

    /// <summary>
    /// Dark-theme counterpart of the light table, with the same part kinds and different colours.
    /// </summary>
    private static readonly DeclaredElementPresenterTextStyles ourRiderParameterInfoDarkTheme =
      new DeclaredElementPresenterTextStyles()
        .SetStyle(DeclaredElementPresentationPartKind.Keyword,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0x569CD6)))
        .SetStyle(DeclaredElementPresentationPartKind.Identifier,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0xADD8E6)))
        .SetStyle(DeclaredElementPresentationPartKind.MethodName,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0xFF3333)))
        .SetStyle(DeclaredElementPresentationPartKind.NamespaceName,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0xADD8E6)))
        .SetStyle(DeclaredElementPresentationPartKind.TypeName,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0xEE82EE)))
        .SetStyle(DeclaredElementPresentationPartKind.FieldName,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0x00FFFF)))
        .SetStyle(DeclaredElementPresentationPartKind.RemarkElement,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0xADD8E6)))
        .SetStyle(DeclaredElementPresentationPartKind.TypeParameterName,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0xEE82EE)))
        .SetStyle(DeclaredElementPresentationPartKind.Parameter,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0xDDA0DD)))
        .SetStyle(DeclaredElementPresentationPartKind.ExceptionReference,
          TextStyle.FromForeColor(JetRgbaColor.From_BB_GG_RR(0xD69D85)));

    public RiderDeclaredElementPresenterTextStylesThemeSelector(Lifetime lifetime,
      RiderApplicationThemingConfig config)
    {
      config.CurrentTheme.Change.Advise_HasNew(lifetime, args =>
      {
        DeclaredElementPresenterTextStyles.ParameterInfo =
          args.New == Theme.Dark ? ourRiderParameterInfoDarkTheme : ourRiderParameterInfoLightTheme;
      });
    }
  }
}
