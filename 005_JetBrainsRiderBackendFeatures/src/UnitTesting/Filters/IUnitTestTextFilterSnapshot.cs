/*
 * A unit test session filter that also exposes its non-null text search query.
 */
using JetBrains.Annotations;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Filters
{
    public interface IUnitTestTextFilterSnapshot : IUnitTestSessionFilter
    {
        [NotNull]
        string SearchQuery { get; }
    }
}
