/*
 * Describes a startup project: its Guid, name, full path, list of target frameworks and namespace,
 * in a form that can be compared, hashed, printed and sent over an Rd connection. Unlike the other
 * fields, the list is a mutable reference type, so equality and hashing look at its contents.
 * Serialization handles the list through a pair of list delegates built from the string
 * serializers, with the list placed between the path and the namespace.
 */
namespace Rider.Plugins.EfCore.Rd {
	using System;
	using System.Linq;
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
	using System.Collections.Generic;
	using JetBrains.Collections.Viewable;
	using JetBrains.Lifetimes;
	public sealed class StartupProjectInfo : IPrintable, IEquatable<StartupProjectInfo>
	{
		public System.Guid Id { get; private set; }
		[NotNull] public string Name { get; private set; }
		[NotNull] public string FullPath { get; private set; }
		[NotNull] public List<string> TargetFrameworks { get; private set; }
		[NotNull] public string Namespace { get; private set; }
		
		public StartupProjectInfo(System.Guid id, [NotNull] string name, [NotNull] string fullPath, [NotNull] List<string> targetFrameworks, [NotNull] string @namespace)
		{
			if (name == null) throw new System.ArgumentNullException("name");
			if (fullPath == null) throw new System.ArgumentNullException("fullPath");
			if (targetFrameworks == null) throw new System.ArgumentNullException("targetFrameworks");
			if (@namespace == null) throw new System.ArgumentNullException("namespace");
			
			Id = id;
			Name = name;
			FullPath = fullPath;
			// The list is stored as passed in, not copied. A caller who later adds or removes
			// frameworks changes this object's equality and hash code, which can strand it inside
			// a hash set or as a dictionary key.
			TargetFrameworks = targetFrameworks;
			Namespace = @namespace;
		}
		public void Deconstruct(out System.Guid id, [NotNull] out string name, [NotNull] out string fullPath, [NotNull] out List<string> targetFrameworks, [NotNull] out string @namespace)
		{
			id = Id;
			name = Name;
			fullPath = FullPath;
			targetFrameworks = TargetFrameworks;
			@namespace = Namespace;
		}
		
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj.GetType() == GetType() && Equals((StartupProjectInfo) obj);
		}
		public bool Equals(StartupProjectInfo other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// SequenceEqual compares the lists element by element in order, so the same frameworks
			// listed in a different order make two instances unequal. An empty list equals only
			// another empty list.
			return Id == other.Id && Name == other.Name && FullPath == other.FullPath && TargetFrameworks.SequenceEqual(other.TargetFrameworks) && Namespace == other.Namespace;
		}
		public override int GetHashCode()
		{
			unchecked
			{
				var hash = 0;
				hash = hash * 31 + Id.GetHashCode();
				hash = hash * 31 + Name.GetHashCode();
				hash = hash * 31 + FullPath.GetHashCode();
				// Uses a hash of the list's contents rather than of the list reference, so two
				// instances holding separate but equal lists can hash alike, as Equals requires.
				hash = hash * 31 + TargetFrameworks.ContentHashCode();
				hash = hash * 31 + Namespace.GetHashCode();
				return hash;
			}
		}
		public void Print(PrettyPrinter printer)
		{
			printer.Println("StartupProjectInfo (");
			using (printer.IndentCookie())
			{
				printer.Print("id = "); Id.PrintEx(printer); printer.Println();
				printer.Print("name = "); Name.PrintEx(printer); printer.Println();
				printer.Print("fullPath = "); FullPath.PrintEx(printer); printer.Println();
				printer.Print("targetFrameworks = "); TargetFrameworks.PrintEx(printer); printer.Println();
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
		
		public static CtxReadDelegate<StartupProjectInfo> Read = (ctx, reader) =>
		{
			System.Guid id = reader.ReadGuid();
			var name = reader.ReadString();
			var fullPath = reader.ReadString();
			// ReadStringList is declared below this lambda, but it is looked up only when the
			// lambda runs, and by then every static field has been initialised.
			var targetFrameworks = ReadStringList.Invoke(ctx, reader);
			var @namespace = reader.ReadString();
			var _result = new StartupProjectInfo(id, name, fullPath, targetFrameworks, @namespace);
			return _result;
		};
		
		/// <summary>
		/// Wraps the plain string reader into a list reader. WriteStringList must stay its matching
		/// pair so that both sides agree on how the list is encoded.
		/// </summary>
		public static CtxReadDelegate<List<string>> ReadStringList = SerializersEx.List<string>(Serializers.ReadString);
		public static CtxWriteDelegate<StartupProjectInfo> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Id);
			writer.Write(value.Name);
			writer.Write(value.FullPath);
			WriteStringList.Invoke(ctx, writer, value.TargetFrameworks);
			writer.Write(value.Namespace);
		};
		public static CtxWriteDelegate<List<string>> WriteStringList = SerializersEx.List<string>(Serializers.WriteString);
	}
}
