/*
 * Maps parameter metadata to wire records in the same order. Direction and IsNullable are sent as
 * int casts, so the receiver gets plain numbers rather than the driver's types.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Translators;

internal static class StatementParameterMetadataTranslator
{
    public static List<RdStatementParameterMetadata> ToRdMetadata(
        this IEnumerable<IJdbcStatementParameterMetadata> metadata
    ) => metadata.Select(x => new RdStatementParameterMetadata(
            x.Name,
            x.SqlType,
            x.TypeName,
            (int)x.Direction,
            x.Precision,
            x.Scale,
            (int)x.IsNullable,
            x.IsSigned
        )
    ).ToList();
}
