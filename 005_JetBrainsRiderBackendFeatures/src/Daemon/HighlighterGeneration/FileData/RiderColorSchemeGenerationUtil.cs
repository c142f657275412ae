/*
 * Writes IntelliJ color scheme XML entries for Rider highlighters. PrintSchemeEntry infers the
 * light or dark text attributes of a description. It then emits either an option with a nested
 * value block, or, when no attributes are inferred, an option with empty baseAttributes. The value
 * block lists non-default colors as hex, a non-plain font type, the effect type ordinal and the
 * error stripe color. Indentation is two spaces per level.
 */
using System;
using JetBrains.Annotations;
using JetBrains.IDE.UI.Extensions;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.Util;
using JetBrains.Util.Media;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  public static class RiderColorSchemeGenerationUtil
  {
    public static string PrintSchemeEntry([NotNull] this RiderHighlighterDescription description,
                                          bool isDark)
    {
      // The option name is the external name of the description's substitute, not of the
      // description itself.
      var name             = description.GetDescriptionSubstitute().ExternalName;
      var attributes       = description.InferSchemeAttributes(isDark);
      var printSchemeEntry = Indent(1);
      // With attributes, the entry spans several lines: an opening option at level 1, the value
      // block at level 2, then the closing option at level 1.
      if (attributes != null)
      {
        printSchemeEntry += ToOptionTag(name);
        printSchemeEntry += PrintValueTag(attributes, 2);
        printSchemeEntry += Indent(1) + "</option>\n";
      }
      else
        printSchemeEntry += $"<option name=\"{name}\" baseAttributes=\"\" />\n";

      return printSchemeEntry;
    }

    /// <summary>
    /// These are the ordinals the settings file uses. Strikeout is 0, which PrintValueTag still writes.
    /// </summary>
    public static int GetEffectTypeOrdinalInSettings(IdeaEffectType type)
    {
      switch (type)
      {
        case IdeaEffectType.LINE_UNDERSCORE:
          return 1;
        case IdeaEffectType.BOLD_LINE_UNDERSCORE:
          return 2;
        case IdeaEffectType.STRIKEOUT:
          return 0;
        case IdeaEffectType.WAVE_UNDERSCORE:
          return 3;
        case IdeaEffectType.BOLD_DOTTED_LINE:
          return 4;
        case IdeaEffectType.SEARCH_MATCH:
          return 5;
        default:
          throw new ArgumentOutOfRangeException(nameof(type), type, null);
      }
    }

    /// <summary>
    /// With no value, this returns an opening tag that the caller must close. With a value, it
    /// returns a self-closing tag, for example name="FOREGROUND" value="AFF".
    /// </summary>
    private static string ToOptionTag(string name, string value = null)
    {
      return $"<option name=\"{name}{(value == null ? "\">\n" : "\" value=\"" + value + "\" />\n")}";
    }

    private static string PrintValueTag([NotNull] IdeaTextAttributes attributes,
                                        int indent)
    {
      if (attributes == null) throw new ArgumentNullException(nameof(attributes));
      var printValueTag = Indent(indent) + "<value>\n";
      var fields        = Indent(indent + 1);
      // The options are written in a fixed order: effect color, foreground, background, font type,
      // effect type, error stripe color.
      printValueTag += PrintColorTag(attributes.EffectColor.ToColor(), "EFFECT_COLOR", fields) +
                       PrintColorTag(attributes.ForegroundColor.ToColor(), "FOREGROUND", fields) +
                       PrintColorTag(attributes.BackgroundColor.ToColor(), "BACKGROUND", fields) +
                       (attributes.FontType != FontType.Plain
                         ? fields + ToOptionTag("FONT_TYPE", attributes.FontType.ToString())
                         : "");

      // An effect type outside the mapped cases throws ArgumentOutOfRangeException here, so no
      // entry is produced for it.
      var effectType = GetEffectTypeOrdinalInSettings(attributes.EffectType);
      // An EFFECT_TYPE option is written for a nonzero ordinal and for strikeout.
      return printValueTag + (effectType != 0 || attributes.EffectType == IdeaEffectType.STRIKEOUT
               ? fields + ToOptionTag("EFFECT_TYPE", effectType.ToString())
               : "") +
             PrintColorTag(attributes.ErrorStripeColor.ToColor(), "ERROR_STRIPE_COLOR", fields) +
             Indent(indent) + "</value>\n";
    }

    private static string PrintColorTag(JetRgbaColor color, string effectColor, string prefix)
    {
      // A color equal to default(JetRgbaColor) is treated as unset and writes no option.
      return color != default ? prefix + ToOptionTag(effectColor, PrintColor(color)) : "";
    }

    private static string PrintColor(JetRgbaColor c)
    {
      // Alpha is not written. For example, R=0x00, G=0x0A, B=0xFF gives "000AFF", which is trimmed
      // to "AFF". A black color trims to an empty string and is written as "0".
      var value = $"{c.R:X2}{c.G:X2}{c.B:X2}";
      value = value.TrimStart('0');
      if (!StringUtil.IsEmpty(value)) return value;
      return "0";
    }

    private static string Indent(int size)
    {
      return new string(' ', size * 2);
    }
  }
}
