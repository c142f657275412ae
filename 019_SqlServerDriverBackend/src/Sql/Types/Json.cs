/*
 * Describes SQL Server json columns as non-editable but measurable, built from explicit sizes or
 * from column metadata, where column size feeds both precision and display size.
 */
using System.Data;
using System.Data.Common;

namespace SqlServerDriver.Backend.Sql.Types;

internal class Json(int? scale = null, int? precision = null, int? displaySize = null)
	: SqlServerType(
		"json",
		SqlDbType.Json,
		isEditable: false,
		isMeasurable: true,
		scale,
		precision,
		displaySize
	)
{
	public Json(DbColumn column) : this(GetScale(column), GetPrecision(column), GetDisplaySize(column))
	{
	}

	public override Json With(DbColumn metadata)
	{
		return new Json(metadata);
	}

	public override Json With(int? scale, int? precision)
	{
		// Display size is left null here, unlike the metadata path.
		return new Json(scale, precision);
	}

	private static int? GetDisplaySize(DbColumn metadata)
	{
		return metadata.ColumnSize;
	}

	private static int? GetPrecision(DbColumn metadata)
	{
		return metadata.ColumnSize;
	}

	private static int? GetScale(DbColumn metadata)
	{
		// Scale is always zero, whatever the metadata holds.
		return 0;
	}
}
