/*
 * Rewrites SQL in a single pass. Quoted strings, quoted and bracketed names, and line and block
 * comments are copied whole. Every other '?' becomes @P1, @P2 and so on, and count reports how
 * many were made. For example, "a = ? AND b = '?'" becomes "a = @P1 AND b = '?'" with count 1.
 */
using System.Text;

namespace SqlServerDriver.Backend.Jdbc.Statements;

/// <summary>
/// Turns the frontend's '?' placeholders into the parameters @P1, @P2, ... Text in quotes,
/// brackets and comments is left as it is.
/// </summary>
internal static class SqlPlaceholders
{
    public static string Replace(string sql, out int count)
    {
        var result = new StringBuilder(sql.Length + 16);
        count = 0;

        for (var i = 0; i < sql.Length; i++)
        {
            var c = sql[i];
            // end is the index of the last character of the span that starts at i; for an ordinary
            // character it is i itself.
            var end = c switch
            {
                '\'' => sql.IndexOf('\'', i + 1),
                '"' => sql.IndexOf('"', i + 1),
                '[' => sql.IndexOf(']', i + 1),
                '-' when i + 1 < sql.Length && sql[i + 1] == '-' => sql.IndexOf('\n', i + 2),
                '/' when i + 1 < sql.Length && sql[i + 1] == '*' => IndexAfter(sql, "*/", i + 2),
                _ => i
            };

            // A quote, bracket or comment with no end runs to the end of the text.
            if (end < 0) end = sql.Length - 1;

            if (c == '?' && end == i)
            {
                result.Append("@P").Append(++count);
            }
            else
            {
                result.Append(sql, i, end - i + 1);
                // The loop's i++ then moves past the copied span.
                i = end;
            }
        }

        return result.ToString();
    }

    private static int IndexAfter(string sql, string value, int start)
    {
        var index = sql.IndexOf(value, start, StringComparison.Ordinal);
        // Returns the index of the last character of the closing text, matching how end is used
        // above.
        return index < 0 ? -1 : index + value.Length - 1;
    }
}
