/*
 * The outcome of a reload, successful exactly when its problem array is empty. EnsureSuccessful
 * throws ReloadFailedException for a failing result and otherwise returns the same instance, so
 * calls can be chained.
 */
using LanraRio.Wpf.XamlReloader.Problems;

namespace LanraRio.Wpf.XamlReloader;

public record ReloadResult(Problem[] Problems)
{
    public bool IsSuccessful => Problems.Length == 0;

    public static ReloadResult Create()
    {
        return new ReloadResult([]);
    }

    public static ReloadResult From(ProblemBag bag)
    {
        return new ReloadResult(bag.ToArray());
    }

    public ReloadResult EnsureSuccessful()
    {
        if (!IsSuccessful)
        {
            throw new ReloadFailedException(Problems);
        }

        return this;
    }
}
