/*
 * Source of every driver property the backend exposes.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties.Provider;

internal interface IDriverPropertyProvider
{
    IEnumerable<IDriverProperty> GetAll();
}
