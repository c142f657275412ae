/*
 * Holds the four strings that describe one migration of a DbContext class and carries them across
 * an Rd protocol connection. Read and Write encode the fields in one fixed order, and equality,
 * hashing and printing all work from the same four values. The constructor sets every property and
 * the setters are private, so an instance never changes after it passes the null checks.
 */
namespace Rider.Plugins.EfCore.Rd {
	using System;
	using JetBrains.Collections;
	using JetBrains.Collections.Synchronized;
	using JetBrains.Diagnostics;
	using JetBrains.Annotations;
	using JetBrains.Rd;
	using JetBrains.Rd.Base;
	using JetBrains.Rd.Impl;
	using JetBrains.Rd.Tasks;
	using JetBrains.Rd.Util;
	using JetBrains.Util;
	using JetBrains.Serialization;
	using JetBrains.Collections.Viewable;
	using JetBrains.Lifetimes;
	public sealed class MigrationInfo : IPrintable, IEquatable<MigrationInfo>
	{
		[NotNull] public string DbContextClassFullName { get; private set; }
		[NotNull] public string MigrationShortName { get; private set; }
		[NotNull] public string MigrationLongName { get; private set; }
		[NotNull] public string MigrationFolderAbsolutePath { get; private set; }
		
		public MigrationInfo([NotNull] string dbContextClassFullName, [NotNull] string migrationShortName, [NotNull] string migrationLongName, [NotNull] string migrationFolderAbsolutePath)
		{
			// Every null check runs before any assignment, so a failing call leaves no partly
			// built object. Read builds each instance through this constructor, so these checks
			// also apply to values that arrive from the connection.
			if (dbContextClassFullName == null) throw new System.ArgumentNullException("dbContextClassFullName");
			if (migrationShortName == null) throw new System.ArgumentNullException("migrationShortName");
			if (migrationLongName == null) throw new System.ArgumentNullException("migrationLongName");
			if (migrationFolderAbsolutePath == null) throw new System.ArgumentNullException("migrationFolderAbsolutePath");
			
			DbContextClassFullName = dbContextClassFullName;
			MigrationShortName = migrationShortName;
			MigrationLongName = migrationLongName;
			MigrationFolderAbsolutePath = migrationFolderAbsolutePath;
		}
		/// <summary>
		/// Lets callers unpack an instance with tuple syntax, in constructor order, for example var
		/// (context, shortName, longName, folder) = info.
		/// </summary>
		public void Deconstruct([NotNull] out string dbContextClassFullName, [NotNull] out string migrationShortName, [NotNull] out string migrationLongName, [NotNull] out string migrationFolderAbsolutePath)
		{
			dbContextClassFullName = DbContextClassFullName;
			migrationShortName = MigrationShortName;
			migrationLongName = MigrationLongName;
			migrationFolderAbsolutePath = MigrationFolderAbsolutePath;
		}
		
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj.GetType() == GetType() && Equals((MigrationInfo) obj);
		}
		public bool Equals(MigrationInfo other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// The strings are compared with ==, which is ordinal and case-sensitive, so two folder
			// paths that differ only in letter case count as different migrations.
			return DbContextClassFullName == other.DbContextClassFullName && MigrationShortName == other.MigrationShortName && MigrationLongName == other.MigrationLongName && MigrationFolderAbsolutePath == other.MigrationFolderAbsolutePath;
		}
		public override int GetHashCode()
		{
			unchecked
			{
				var hash = 0;
				// The unchecked block lets the running value wrap instead of throwing. With field
				// hashes a, b, c and d the result is 31³·a + 31²·b + 31·c + d, so 1, 2, 3 and 4
				// give 29791 + 1922 + 93 + 4 = 31810.
				hash = hash * 31 + DbContextClassFullName.GetHashCode();
				hash = hash * 31 + MigrationShortName.GetHashCode();
				hash = hash * 31 + MigrationLongName.GetHashCode();
				hash = hash * 31 + MigrationFolderAbsolutePath.GetHashCode();
				return hash;
			}
		}
		public void Print(PrettyPrinter printer)
		{
			printer.Println("MigrationInfo (");
			using (printer.IndentCookie())
			{
				printer.Print("dbContextClassFullName = "); DbContextClassFullName.PrintEx(printer); printer.Println();
				printer.Print("migrationShortName = "); MigrationShortName.PrintEx(printer); printer.Println();
				printer.Print("migrationLongName = "); MigrationLongName.PrintEx(printer); printer.Println();
				printer.Print("migrationFolderAbsolutePath = "); MigrationFolderAbsolutePath.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		public override string ToString()
		{
			// ToString reuses Print with a single-line printer, so the text carries the same field
			// labels as the indented form.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		/// <summary>
		/// Reads the fields in exactly the order Write sends them. Reordering the lines in one
		/// delegate but not the other would put each string into the wrong property on the
		/// receiving side.
		/// </summary>
		public static CtxReadDelegate<MigrationInfo> Read = (ctx, reader) =>
		{
			var dbContextClassFullName = reader.ReadString();
			var migrationShortName = reader.ReadString();
			var migrationLongName = reader.ReadString();
			var migrationFolderAbsolutePath = reader.ReadString();
			var _result = new MigrationInfo(dbContextClassFullName, migrationShortName, migrationLongName, migrationFolderAbsolutePath);
			return _result;
		};
		
		public static CtxWriteDelegate<MigrationInfo> Write = (ctx, writer, value) =>
		{
			writer.Write(value.DbContextClassFullName);
			writer.Write(value.MigrationShortName);
			writer.Write(value.MigrationLongName);
			writer.Write(value.MigrationFolderAbsolutePath);
		};
	}
}
