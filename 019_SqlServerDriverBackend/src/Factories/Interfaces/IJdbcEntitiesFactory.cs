using JdbcDriver.Backend.Contracts.Interfaces;
using JetBrains.Lifetimes;

namespace SqlServerDriver.Backend.Factories.Interfaces;

/// <summary>
/// Opens the driver's entities; each connection lives in its own container scope.
/// </summary>
internal interface IJdbcEntitiesFactory
{
    IJdbcConnection CreateConnection(Lifetime lifetime, string connectionString);
}
