/*
 * Picks the value getter for a SQL Server column type.
 */
using System.Data;

namespace SqlServerDriver.Backend.Converters.Get.Provider;

internal interface IValueGetterProvider
{
    IValueGetter Get(SqlDbType type);
}
