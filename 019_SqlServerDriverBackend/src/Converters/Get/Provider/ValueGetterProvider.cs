using System.Data;

namespace SqlServerDriver.Backend.Converters.Get.Provider;

/// <summary>
/// The getter of a column by its server type.
/// </summary>
internal class ValueGetterProvider : IValueGetterProvider
{
    public IValueGetter Get(SqlDbType type)
    {
        return type is SqlDbType.Binary or SqlDbType.VarBinary or SqlDbType.Image or SqlDbType.Timestamp
            ? BinaryValueGetter.Instance
            : SqlValueGetter.Instance;
    }
}
