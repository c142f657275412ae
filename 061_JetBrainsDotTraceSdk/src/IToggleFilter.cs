/*
 * A named filter that can be activated and that reports its filter data asynchronously.
 */
using System.Threading.Tasks;

namespace JetBrains.DotTrace.Sdk
{
    public interface IToggleFilter : IFilter
    {
        void Activate();
        Task<FilterData> GetData();
    }
}
