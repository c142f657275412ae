/*
 * Pairs a project Guid with a DbContext class name to form one immutable key that can be compared,
 * hashed, printed and sent over an Rd connection. Read and Write both handle the Guid first and
 * the name second.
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
	public sealed class MigrationsIdentity : IPrintable, IEquatable<MigrationsIdentity>
	{
		public System.Guid ProjectId { get; private set; }
		[NotNull] public string DbContextClassFullName { get; private set; }
		
		public MigrationsIdentity(System.Guid projectId, [NotNull] string dbContextClassFullName)
		{
			// Only the string is checked, because a Guid is a value type and cannot be null.
			// Guid.Empty is still accepted without complaint.
			if (dbContextClassFullName == null) throw new System.ArgumentNullException("dbContextClassFullName");
			
			ProjectId = projectId;
			DbContextClassFullName = dbContextClassFullName;
		}
		public void Deconstruct(out System.Guid projectId, [NotNull] out string dbContextClassFullName)
		{
			projectId = ProjectId;
			dbContextClassFullName = DbContextClassFullName;
		}
		
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj.GetType() == GetType() && Equals((MigrationsIdentity) obj);
		}
		public bool Equals(MigrationsIdentity other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// Both parts must match, so the same context class name in two different projects
			// gives two distinct identities.
			return ProjectId == other.ProjectId && DbContextClassFullName == other.DbContextClassFullName;
		}
		public override int GetHashCode()
		{
			unchecked
			{
				var hash = 0;
				// For example, if ProjectId hashes to 5 and the name hashes to 7, the result is
				// (0·31 + 5)·31 + 7 = 162.
				hash = hash * 31 + ProjectId.GetHashCode();
				hash = hash * 31 + DbContextClassFullName.GetHashCode();
				return hash;
			}
		}
		public void Print(PrettyPrinter printer)
		{
			printer.Println("MigrationsIdentity (");
			using (printer.IndentCookie())
			{
				printer.Print("projectId = "); ProjectId.PrintEx(printer); printer.Println();
				printer.Print("dbContextClassFullName = "); DbContextClassFullName.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		/// <summary>
		/// The Guid is read before the string because Write sends them in that order. The values
		/// then go through the constructor, so its null check applies to data read from the wire as
		/// well.
		/// </summary>
		public static CtxReadDelegate<MigrationsIdentity> Read = (ctx, reader) =>
		{
			System.Guid projectId = reader.ReadGuid();
			var dbContextClassFullName = reader.ReadString();
			var _result = new MigrationsIdentity(projectId, dbContextClassFullName);
			return _result;
		};
		
		public static CtxWriteDelegate<MigrationsIdentity> Write = (ctx, writer, value) =>
		{
			writer.Write(value.ProjectId);
			writer.Write(value.DbContextClassFullName);
		};
	}
}
