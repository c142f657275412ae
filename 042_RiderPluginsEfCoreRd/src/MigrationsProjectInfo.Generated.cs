/*
 * Describes a project that holds migrations by its Guid, name, full path and namespace, as an
 * immutable value sent across an Rd connection. Read and Write use one field order: the Guid
 * first, then the three strings. Equality and hashing take all four fields together.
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
	public sealed class MigrationsProjectInfo : IPrintable, IEquatable<MigrationsProjectInfo>
	{
		public System.Guid Id { get; private set; }
		[NotNull] public string Name { get; private set; }
		[NotNull] public string FullPath { get; private set; }
		[NotNull] public string Namespace { get; private set; }
		
		public MigrationsProjectInfo(System.Guid id, [NotNull] string name, [NotNull] string fullPath, [NotNull] string @namespace)
		{
			// The checks run in parameter order, so when several strings are null the exception
			// names the first null one among name, fullPath and namespace.
			if (name == null) throw new System.ArgumentNullException("name");
			if (fullPath == null) throw new System.ArgumentNullException("fullPath");
			if (@namespace == null) throw new System.ArgumentNullException("namespace");
			
			Id = id;
			Name = name;
			FullPath = fullPath;
			Namespace = @namespace;
		}
		public void Deconstruct(out System.Guid id, [NotNull] out string name, [NotNull] out string fullPath, [NotNull] out string @namespace)
		{
			id = Id;
			name = Name;
			fullPath = FullPath;
			@namespace = Namespace;
		}
		
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Because the class is sealed, comparing the GetType values here amounts to checking
			// that obj is a MigrationsProjectInfo before the cast.
			return obj.GetType() == GetType() && Equals((MigrationsProjectInfo) obj);
		}
		public bool Equals(MigrationsProjectInfo other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// The Guid alone does not decide identity: two values with the same Id but a different
			// path or namespace compare unequal.
			return Id == other.Id && Name == other.Name && FullPath == other.FullPath && Namespace == other.Namespace;
		}
		public override int GetHashCode()
		{
			unchecked
			{
				var hash = 0;
				// Each step multiplies the running value by 31 before adding the next field's
				// hash, so field order affects the result. Swapping the contents of Name and
				// Namespace therefore usually changes the hash.
				hash = hash * 31 + Id.GetHashCode();
				hash = hash * 31 + Name.GetHashCode();
				hash = hash * 31 + FullPath.GetHashCode();
				hash = hash * 31 + Namespace.GetHashCode();
				return hash;
			}
		}
		public void Print(PrettyPrinter printer)
		{
			printer.Println("MigrationsProjectInfo (");
			using (printer.IndentCookie())
			{
				printer.Print("id = "); Id.PrintEx(printer); printer.Println();
				printer.Print("name = "); Name.PrintEx(printer); printer.Println();
				printer.Print("fullPath = "); FullPath.PrintEx(printer); printer.Println();
				printer.Print("namespace = "); Namespace.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		public static CtxReadDelegate<MigrationsProjectInfo> Read = (ctx, reader) =>
		{
			System.Guid id = reader.ReadGuid();
			var name = reader.ReadString();
			var fullPath = reader.ReadString();
			var @namespace = reader.ReadString();
			var _result = new MigrationsProjectInfo(id, name, fullPath, @namespace);
			return _result;
		};
		
		public static CtxWriteDelegate<MigrationsProjectInfo> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Id);
			writer.Write(value.Name);
			writer.Write(value.FullPath);
			writer.Write(value.Namespace);
		};
	}
}
