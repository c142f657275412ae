/*
 * Shortens text for display: anything over 150 characters is cut to 150 and followed by "...", so
 * 200 characters become 153. Null input gives an empty string.
 */
using JetBrains.Annotations;
using JetBrains.MelbeTra.Psi.ExtensionsAPI;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
    public static class RiderUnitTestShortifier
    {
        [NotNull]
        public static string ToShortString([CanBeNull] string text)
        {
            if (text == null) return string.Empty;
            return text.Length > 150
                ? text.Substring(0, 150) + "..."
                : text;
        }

        [NotNull]
        public static string ToShortString([CanBeNull] RichText text)
        {
            // Rich text is flattened with ToString, so formatting is lost before the same
            // 150-character rule applies.
            if (text == null) return string.Empty;
            var stringText = text.ToString();
            return stringText.Length > 150
                ? stringText.Substring(0, 150) + "..."
                : stringText;
        }
    }
}
