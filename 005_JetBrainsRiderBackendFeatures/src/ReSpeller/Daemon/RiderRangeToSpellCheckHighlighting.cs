/*
 * Marks one document range as a target for spell checking and carries its checking context and the
 * ranges of the words to check. The range stored at construction is both the validity test and the
 * highlighted span. The attribute id is fixed and registered as a hidden text effect that
 * transmits updates. The suppressed ids come from a static lookup keyed by the context.
 */
using System.Collections.Generic;
using JetBrains.Application.I18n;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Features.ReSpeller.Daemon;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Daemon
{
  [RegisterHighlighter(ATTRIBUTE_ID, GroupId = "Hidden", EffectType = EffectType.TEXT, TransmitUpdates = true)]
  public class RiderRangeToSpellCheckHighlighting : ICustomAttributeIdHighlighting, ISuppressableStaticSeverityHighlighting
  {
    public const string ATTRIBUTE_ID = "Spell checker target";

    /// <summary>
    /// These are six contexts; Comment and ProtoComment share "CommentTypo", and ConfigToken maps
    /// to "IdentifierTypo". Reading SuppressedHighlightingIds with a context missing here throws
    /// KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<CheckingContext, string[]> ourSuppressedHighlightingIdsMapping = new()
    {
      { CheckingContext.Comment, new[] { "CommentTypo" } },
      { CheckingContext.ProtoComment, new[] { "CommentTypo" } },
      { CheckingContext.ConfigToken, new[] { "IdentifierTypo" } },

      { CheckingContext.StringLiteral, new[] { "StringLiteralTypo" } },
      { CheckingContext.MarkupAttribute, new[] { "MarkupAttributeTypo" } },
      { CheckingContext.MarkupText, new[] { "MarkupTextTypo" } },
    };

    private readonly DocumentRange myRange;

    public RiderRangeToSpellCheckHighlighting(DocumentRange documentRange, CheckingContext checkingContext, List<RdTextRange> wordsRanges)
    {
      myRange = documentRange;
      CheckingContext = checkingContext;
      // The list is stored as given and is not copied here.
      WordsRanges = wordsRanges;
    }

    public CheckingContext CheckingContext { get; }
    public List<RdTextRange> WordsRanges { get; }
    public string ToolTip => "".NON_LOCALIZABLE();
    public string ErrorStripeToolTip => "".NON_LOCALIZABLE();

    public bool IsValid()
    {
      return myRange.IsValid();
    }

    public DocumentRange CalculateRange()
    {
      return myRange;
    }

    public string AttributeId => ATTRIBUTE_ID;
    public string[] SuppressedHighlightingIds => ourSuppressedHighlightingIdsMapping[CheckingContext];
  }
}
