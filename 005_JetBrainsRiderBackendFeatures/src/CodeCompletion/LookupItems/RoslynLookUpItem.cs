/*
 * Defines a completion lookup item that shows given text and an icon, and a factory that returns
 * one typed as a plain lookup item. The constructor stores the ranges and uses the optional suffix
 * as both the insert and the replace text. It places the caret after that suffix and gives the
 * item a fixed description.
 */
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems.Impl;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.CodeCompletion.LookupItems
{
    public sealed class RoslynLookUpItem : TextLookupItemBase, IDescriptionProvidingLookupItem
    {
        private readonly RichTextBlock Description;
        public RichTextBlock GetDescription() => Description;
        public override IconId Image { get; }

        public RoslynLookUpItem(string text,
            TextLookupRanges ranges,
            IconId iconId,
            string suffix = null)
        {
            Description = new RichTextBlock("Roslyn Look Up Item");
            Text = text;
            Image = iconId;
            Ranges = ranges;
            var emptySuffix = suffix ?? string.Empty;
            InsertText = emptySuffix;
            ReplaceText = emptySuffix;
            // A suffix of "()" puts both caret offsets at 2. A null suffix gives empty insert and
            // replace text and offsets of 0.
            ReplaceCaretOffset = InsertCaretOffset = suffix?.Length ?? 0;
            // Sets the order key to "A" followed by the text, so "Foo" becomes "AFoo".
            Placement.OrderString = "A" + text;
        }
    }

    public static class RoslynLookUpItemFactory
    {
        public static ILookupItem CreatRoslynLookUpItem(string text,
            TextLookupRanges ranges,
            IconId iconId,
            [CanBeNull] string suffix = null)
        {
            return new RoslynLookUpItem(text, ranges, iconId, suffix);
        }
    }
}
