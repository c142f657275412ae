/*
 * Turns completion items reported by a Roslyn host into lookup items for the C# completion
 * collector. GetArgs builds the request arguments from the caret: file path, line and column, and
 * the characters around the caret. TransformAndAddItemsToCollector maps each returned item's
 * line/column range to document offsets, picks an icon and an optional "()" suffix from the item's
 * properties and tags, and adds it to the collector. Each added item is also recorded in the
 * completion context, under a key named after the concrete provider type, keyed by display name.
 * GetPreviousRoslynLookUpItems reads the Roslyn items of an earlier completion result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.Rd;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.LookupItems;
using JetBrains.MelbeTra.Feature.Services.CSharp.CodeCompletion.Infrastructure;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Features.Intellisense.CodeCompletion.CSharp.Rules;
using JetBrains.MelbeTra.Psi.Resources;
using JetBrains.Rider.Backend.Features.CodeCompletion.LookupItems;
using JetBrains.TextControl.CodeWithMe;
using JetBrains.UI.Icons;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;
using Microsoft.CodeAnalysis;
using JetBrains.Roslyn.Host.Models;

namespace JetBrains.Rider.Backend.Features.CodeCompletion.Base;

public abstract class RoslynCodeCompletionProviderBase
  : CSharpItemsProviderBase<CSharpCodeCompletionContext>
{
  /// <summary>
  /// Created lazily by AddedItemsKey and reused for the lifetime of the provider instance.
  /// </summary>
  private Key<IDictionary<string, ILookupItem>> myAddedItems;
  private string myAddedItemsKeyName;

  protected TimeSpan FullTimeout
    => TimeSpan.FromSeconds(2);

  public override EvaluationMode SupportedEvaluationMode
    => EvaluationMode.Full;

  /// <summary>
  /// The key is built once, from the name read at first access, so an overriding AddedItemsKeyName
  /// must return a stable value.
  /// </summary>
  protected Key<IDictionary<string, ILookupItem>> AddedItemsKey
    => myAddedItems ?? (myAddedItems = new Key<IDictionary<string, ILookupItem>>(AddedItemsKeyName));

  protected virtual string AddedItemsKeyName
  {
    get
    {
      // For a provider type Foo.Bar the name is "Added_Foo.Bar_Items", so each concrete provider
      // stores its items under its own key.
      return myAddedItemsKeyName ??
             (myAddedItemsKeyName = "Added_" + GetType().FullName + "_Items");
    }
  }

  protected virtual void TransformAndAddItemsToCollector(CSharpCodeCompletionContext context,
    IItemsCollector collector,
    List<RdRoslynCodeCompletionItem> completions)
  {
    var document = context.BasicContext.Document;
    foreach (var completion in completions)
    {
      var lookupRanges = GetTextLookupRanges(document, completion);
      ILookupItem lookupItem;
      // An item is added only when neither end of its insert range is at offset -1.
      if (lookupRanges.InsertRange.StartOffset.Offset != -1 && lookupRanges.InsertRange.EndOffset.Offset != -1)
      {
        lookupItem = CreateLookupItemFromRoslynCompletionItem(completion,lookupRanges);
        AddItem(context, collector, lookupItem);
      }
    }
  }

  private void AddItem(CSharpCodeCompletionContext context, IItemsCollector collector, ILookupItem item)
  {
    // The collector receives every item, duplicates included; only the per-context dictionary is
    // deduplicated.
    collector.Add(item);
    var addedItems = context.GetData(AddedItemsKey);
    // The dictionary is created on the first add within a context and stored there for later adds.
    if (addedItems == null)
    {
      addedItems = new Dictionary<string, ILookupItem>();
      context.PutData(AddedItemsKey, addedItems);
    }

    // When two items share a display name, the first one added stays recorded.
    if (addedItems.Keys.Contains(item.DisplayName.Text))
      return;
    addedItems.Add(item.DisplayName.Text, item);
  }

  [CanBeNull]
  protected static RdRoslynCodeCompletionArgs GetArgs(CSharpCodeCompletionContext context)
  {
    var document = context.BasicContext.Document;
    var coords = context.BasicContext.CaretDocumentOffset;
    var path = document.GetFilePath();
    if (path == null)
      return null;
    // The two offsets are clamped to the document, giving the characters just before and after the
    // caret. For the text "abc" with the caret at 1, the range [0,2) gives "ab", so 'a' and 'b'
    // are sent. With the caret at 0, the range is [0,1) and 'a' is sent twice. In an empty
    // document the range is empty and null is returned.
    var previousCharOffset = coords.Offset - 1 < 0 ? 0 : coords.Offset - 1;
    var nextCharOffset = coords.Offset + 1 > document.GetTextLength() ? document.GetTextLength() : coords.Offset + 1;
    var suffix = document.GetText(new TextRange(previousCharOffset, nextCharOffset));
    if (suffix.Length == 0)
      return null;
    return new RdRoslynCodeCompletionArgs(path, new RdCoords((int)coords.ToDocumentCoords().Line,
      (int)coords.ToDocumentCoords().Column), suffix.First(), suffix.Last());
  }

  [CanBeNull]
  protected static List<RoslynLookUpItem> GetPreviousRoslynLookUpItems(CSharpCodeCompletionContext context)
  {
    // Returns null when there is no earlier result; items of other lookup types are filtered out.
    var previousResult = context.BasicContext.Parameters.PreviousResult;
    if (previousResult == null)
      return null;
    return previousResult.LookupItems.Where(it => it.LookupItem is RoslynLookUpItem).Select(it => it.LookupItem as RoslynLookUpItem)
      .ToList();
  }
  
  private static ILookupItem CreateLookupItemFromRoslynCompletionItem(RdRoslynCodeCompletionItem item,
    TextLookupRanges textLookupRanges)
  {
    // The symbol-kind icon is tried first; the tag-based icon is used when the kind maps to null.
    var symbolKindReturnCandidateFunction = GetSymbolKindAndSuffix(item);
    var symbolKind = symbolKindReturnCandidateFunction.symbolKind;
    var suffix = symbolKindReturnCandidateFunction.candidateFunction ? "()" : "";
    var icon = GetIconIdFromSymbolKind(symbolKind) ?? GetIconIdFormTags(item.Tags);
    return CreateLookUpItemWithIcon(item, textLookupRanges, suffix, icon);
  }

  private static ILookupItem CreateLookUpItemWithIcon(RdRoslynCodeCompletionItem item,
    TextLookupRanges textLookupRanges, string suffix, IconId icon)
    => RoslynLookUpItemFactory.CreatRoslynLookUpItem(item.Text,textLookupRanges, icon, suffix);
  
  private static TextLookupRanges GetTextLookupRanges(IDocument document, RdRoslynCodeCompletionItem item)
  {
    var startOffset =
      document.GetDocumentOffsetByCoords(new DocumentCoords((Int32<DocLine>)item.StartCoords.Line,
        (Int32<DocColumn>)item.StartCoords.Column));
    var endOffset = document.GetDocumentOffsetByCoords(new DocumentCoords((Int32<DocLine>)item.EndCoords.Line,
      (Int32<DocColumn>)item.EndCoords.Column));
    // The same range serves as both insert and replace range.
    var textRange = new DocumentRange(ref startOffset, ref endOffset);
    return new TextLookupRanges(textRange, textRange, null, true);
  }

  private static (SymbolKind? symbolKind, bool candidateFunction) GetSymbolKindAndSuffix(
    RdRoslynCodeCompletionItem item)
  {
    // A missing SymbolKind property becomes "" and leaves the kind null; a string that does not
    // parse also gives null.
    var symbolKindStirng = item.Properties.Find(it => it.Name == "SymbolKind")
      ?.Data ?? "";
    SymbolKind? symbolKind = null;
    if (symbolKindStirng != "")
      symbolKind = Enum.TryParse<SymbolKind>(symbolKindStirng, out var res) ? res : null;
    // The comparison ignores case, so "True" enables the "()" suffix; a missing property counts as
    // "false".
    var candidateFunction = (item.Properties.Find(it => it.Name == "ShouldProvideParenthesisCompletion")
                              ?.Data ?? "false").ToLowerInvariant() == "true";
    return (symbolKind, candidateFunction);
  }

  [CanBeNull]
  private static IconId GetIconIdFormTags(List<string> tags)
  {
    // The first tag in this fixed order wins: an item tagged both "Method" and "Class" gets the
    // class icon. Items with none of these tags get the live template icon.
    if (tags.Contains("Class"))
      return PsiSymbolsThemedIcons.Class.Id;
    if (tags.Contains("Structure"))
      return PsiSymbolsThemedIcons.Struct.Id;
    if (tags.Contains("Method"))
      return PsiSymbolsThemedIcons.Method.Id;
    if (tags.Contains("Parameter"))
      return PsiSymbolsThemedIcons.Parameter.Id;
    if (tags.Contains("Property"))
      return PsiSymbolsThemedIcons.Property.Id;
    if (tags.Contains("Namespace"))
      return PsiSymbolsThemedIcons.Namespace.Id;
    if (tags.Contains("Interface"))
      return PsiSymbolsThemedIcons.Interface.Id;
    if (tags.Contains("Enum"))
      return PsiSymbolsThemedIcons.Enum.Id;
    if (tags.Contains("Event"))
      return PsiSymbolsThemedIcons.Event.Id;

    return ServicesThemedIcons.LiveTemplate.Id;
  }

  [CanBeNull]
  private static IconId GetIconIdFromSymbolKind(SymbolKind? symbolKind)
  {
    switch (symbolKind)
    {
      // Returning null makes the caller fall back to the tags. NamedType is in this group, so
      // types get their class, struct, interface or enum icon from the tags.
      case null:
      case SymbolKind.Alias:
      case SymbolKind.ArrayType:
      case SymbolKind.Assembly:
      case SymbolKind.DynamicType:
      case SymbolKind.ErrorType:
      case SymbolKind.Label:
      case SymbolKind.NetModule:
      case SymbolKind.NamedType:
      case SymbolKind.PointerType:
      case SymbolKind.RangeVariable:
      case SymbolKind.Preprocessing:
      case SymbolKind.Discard:
      case SymbolKind.FunctionPointerType:
        return null;

      case SymbolKind.Event:
        return PsiSymbolsThemedIcons.Event.Id;
      
      case SymbolKind.Field:
        return PsiSymbolsThemedIcons.Field.Id;
      
      case SymbolKind.Local:
        return PsiSymbolsThemedIcons.LocalConst.Id;
      
      case SymbolKind.Method:
        return PsiSymbolsThemedIcons.Method.Id;
      
      case SymbolKind.Namespace:
        return PsiSymbolsThemedIcons.Namespace.Id;
      
      case SymbolKind.Parameter:
        return PsiSymbolsThemedIcons.Parameter.Id;
      
      case SymbolKind.Property:
        return PsiSymbolsThemedIcons.Property.Id;
      
      case SymbolKind.TypeParameter:
        return PsiSymbolsThemedIcons.Typeparameter.Id;

      // Any value not listed above throws, and the exception leaves the item conversion in
      // TransformAndAddItemsToCollector.
      default:
        throw new ArgumentOutOfRangeException(nameof(symbolKind), symbolKind, null);
    }
  }

  /// <summary>
  /// Identifies the client whose text control the completion runs in.
  /// </summary>
  protected static ClientId GetCurrentClientId(CSharpCodeCompletionContext context)
  {
    return context.BasicContext.TextControl.GetClientId();
  }
}
