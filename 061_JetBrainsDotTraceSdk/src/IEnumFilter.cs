/*
 * A filter over named values: GetData fetches the available entries asynchronously, and Select
 * picks entries by name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JetBrains.DotTrace.Sdk
{
    public interface IEnumFilter
    {
        Task<IEnumerable<EnumFilterData>> GetData();
        void Select(params string[] names);
    }
}
