using System.Collections.Generic;

namespace JdbcDriver.Backend.Contracts.Interfaces
{
    /// <summary>
    /// <p>A database driver, as the protocol serves it: it opens connections from a URL and properties.</p>
    /// </summary>
    public interface IJdbcDriver
    {
        IJdbcConnection Connect(string url, IReadOnlyDictionary<string, string> properties);
        bool AcceptsUrl(string url);
        IEnumerable<(IDriverProperty, string)> GetPropertyInfo(string url, IReadOnlyDictionary<string, string> properties);
        void Close();
    }
}
