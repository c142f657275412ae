/*
 * An exception carrying a failed reload's problems, with a message that puts each problem on its
 * own indented line.
 */
using System;
using System.Linq;
using LanraRio.Wpf.XamlReloader.Problems;

namespace LanraRio.Wpf.XamlReloader;

public class ReloadFailedException : Exception
{
    public Problem[] Problems { get; }

    public ReloadFailedException(Problem[] problems) : base(BuildMessage(problems))
    {
        Problems = problems;
    }

    private static string BuildMessage(Problem[] problems)
    {
        // For two problems "A" and "B" this gives "Reload failed with 2 problem(s):", then "  - A"
        // and "  - B" on separate lines.
        return $"Reload failed with {problems.Length} problem(s):\n" + string.Join("\n", problems.Select(p => $"  - {p.Message}"));
    }
}
