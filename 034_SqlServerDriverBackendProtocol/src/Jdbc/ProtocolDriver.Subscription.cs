using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using SqlServerDriver.Backend.Protocol.Utils;

namespace SqlServerDriver.Backend.Protocol.Jdbc;

internal partial class ProtocolDriver
{
    /// <summary>
    /// Publishes the driver on the model once its calls are answered, so the frontend sees it ready;
    /// the driver is closed when the frontend ends the session.
    /// </summary>
    private void Subscribe()
    {
        _rdDriver = new RdDriver();
        _rdDriver.Connect.SetWithHandler(Connect, _exceptionConverter);
        _rdDriver.GetPropertyInfo.SetWithHandler(GetPropertyInfo, _exceptionConverter);
        _rdDriver.AcceptsUrl.SetWithHandler(_driver.AcceptsUrl, _exceptionConverter);
        _rdModel.Terminate.Advise(Lifetime.Eternal, _ => _driver.Close());
        _rdModel.Driver.SetValue(_rdDriver);
    }
}
