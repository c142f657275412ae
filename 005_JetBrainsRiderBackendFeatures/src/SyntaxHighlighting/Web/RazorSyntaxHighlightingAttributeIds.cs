/*
 * Registers five Razor highlighters through the attributes below, each keyed by one of the id
 * constants. Every registration sets a fallback id, the ASP.NET group, a layer, an effect, light
 * and dark colours, and a display name. The display name is taken from the Strings resource
 * through nameof, so a renamed resource key fails at compile time.
 */
using System.Drawing;
using JetBrains.Rider.Backend.Resources;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web
{
    // The block tag sits at SYNTAX + 4999, the highest layer of the five. The tag helper element
    // and attribute sit at SYNTAX + 1000, and the code block and keyword at SYNTAX. Both tag
    // helper entries fall back to RAZOR_KEYWORD, which itself falls back to a non-Razor keyword
    // id, so the lookup can chain two steps.
    [RegisterHighlighter(RAZOR_CODE_BLOCK_TAG, FallbackAttributeId = "MelbeTra ASP.NET Block Tag",
        GroupId = "ASP.NET",
        Layer = HighlighterLayer.SYNTAX + 4999,
        EffectType = EffectType.FRAME,
        ForegroundColor = "#000000", BackgroundColor = "#FBFB64", DarkBackgroundColor = "#D2D295",
        RiderPresentableNameResourceType = typeof(Strings),
        RiderPresentableNameResourceName = nameof(Strings.CodeBlockTag_Highlighter_Display_Name)
    )]
    [RegisterHighlighter(RAZOR_CODE_BLOCK, FallbackAttributeId = "IDEA_XML_TAG_DATA", GroupId = "ASP.NET",
        Layer = HighlighterLayer.SYNTAX,
        EffectType = EffectType.FRAME,
        BackgroundColor = "#F9F9F9", DarkBackgroundColor = "#2C2C2C",
        RiderPresentableNameResourceType = typeof(Strings),
        RiderPresentableNameResourceName = nameof(Strings.CodeBlock_Highlighter_Display_Name)
    )]
    [RegisterHighlighter(RAZOR_KEYWORD, FallbackAttributeId = "MelbeTra Keyword", GroupId = "ASP.NET",
        Layer = HighlighterLayer.SYNTAX,
        EffectType = EffectType.TEXT,
        ForegroundColor = "#0000E0",
        DarkForegroundColor = "#569CD6",
        RiderPresentableNameResourceType = typeof(Strings),
        RiderPresentableNameResourceName = nameof(Strings.Keyword_Highlighter_Display_Name)
    )]
    [RegisterHighlighter(RAZOR_TAG_HELPER_ELEMENT, FallbackAttributeId = RAZOR_KEYWORD,
        GroupId = "ASP.NET",
        Layer = HighlighterLayer.SYNTAX + 1000,
        EffectType = EffectType.TEXT, FontStyle = FontStyle.Bold,
        ForegroundColor = "#800080",
        DarkForegroundColor = "#008080",
        RiderPresentableNameResourceType = typeof(Strings),
        RiderPresentableNameResourceName = nameof(Strings.TagHelperElement_Highlighter_Display_Name)
    )]
    [RegisterHighlighter(RAZOR_TAG_HELPER_ATTRIBUTE,
        FallbackAttributeId = RAZOR_KEYWORD,
        GroupId = "ASP.NET",
        Layer = HighlighterLayer.SYNTAX + 1000,
        EffectType = EffectType.TEXT,
        FontStyle = FontStyle.Bold,
        ForegroundColor = "#800080",
        DarkForegroundColor = "#008080",
        RiderPresentableNameResourceType = typeof(Strings),
        RiderPresentableNameResourceName = nameof(Strings.TagHelperAttribute_Highlighter_Display_Name)
    )]
    public static class RazorSyntaxHighlightingAttributeIds
    {
        // These strings are the highlighter ids the attributes register. Changing one renames that
        // highlighter.
        public const string RAZOR_CODE_BLOCK_TAG = "MelbeTra Razor Code Block Tag";
        public const string RAZOR_CODE_BLOCK = "MelbeTra Razor Code Block";
        public const string RAZOR_TAG_HELPER_ELEMENT = "MelbeTra Razor Tag Helper Element";
        public const string RAZOR_TAG_HELPER_ATTRIBUTE = "MelbeTra Razor Tag Helper Attribute";
        // The tag helper registrations use this id as their fallback, so changing its value also
        // redirects them.
        public const string RAZOR_KEYWORD = "MelbeTra Razor Keyword";
    }
}
