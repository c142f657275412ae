/*
 * Carries a request to add a dacpac reference: a file path plus the optional id and the location
 * held by the base class. Equality and hashing compare all three values, and Print renders them.
 * The static Read and Write delegates put the values on the wire in a fixed order: id, then
 * location, then path.
 */
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Serialization;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Rd.Tasks;
using System;




namespace JetBrains.Rider.Model
{
	/// <summary>
	/// <c>Dacpac reference to be added with given optional identifier</c>
	/// </summary>
	public sealed class RdAddDacpacReference : RdAddDatabaseReference
	{
		//fields
		[NotNull] public string Path { get; private set; }
		
		//constructors
		
		public RdAddDacpacReference([NotNull] string path, [CanBeNull] int? potentialReferenceId, [NotNull] RdDatabaseReferenceLocation location) : base(potentialReferenceId, location)
		{
			// A null path throws here; the base constructor has already run and checked the
			// location.
			if (path == null) throw new ArgumentNullException("path");
			Path = path;
		}

		//auxiliary
		#region equals
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdAddDacpacReference) obj);
		}
		
		public bool Equals(RdAddDacpacReference other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			
			// Two null ids count as equal, and null never equals a value: ids 5 and 5 match, but 5
			// and null do not. Location goes through static Equals, so its own override decides.
			return		Path == other.Path && ((PotentialReferenceId == null && other.PotentialReferenceId == null) || (PotentialReferenceId != null && other.PotentialReferenceId != null && PotentialReferenceId == other.PotentialReferenceId)) && Equals(Location, other.Location);
		}
		
		#endregion
		#region hash code
		public override int GetHashCode()
		{
			int __r = 0;
			// Combines the fields with the factor 31. With no id the result is the Path hash times
			// 961 plus the Location hash, because the id adds 0; the int arithmetic can wrap on
			// overflow.
			__r = __r * 31 + Path.GetHashCode();
			__r = __r * 31 + (PotentialReferenceId != null ? PotentialReferenceId.GetHashCode() : 0);
			__r = __r * 31 + Location.GetHashCode();
			return __r;
		}
		#endregion
		#region pretty print
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdAddDacpacReference (");
			using (printer.IndentCookie())
			{
				printer.Print("path = "); Path.PrintEx(printer); printer.Println();
				printer.Print("potentialReferenceId = "); PotentialReferenceId.PrintEx(printer); printer.Println();
				printer.Print("location = "); Location.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		#endregion
		
		//static serializer ctx
		public static new CtxReadDelegate<RdAddDacpacReference> Read;
		public static new CtxWriteDelegate<RdAddDacpacReference> Write;

		static RdAddDacpacReference()
		{
			Read = (ctx, reader) =>
			{
				// Reads in the same order Write emits them: the nullable id, then the location,
				// then the path, which is read inside the constructor call.
				int? _potentialReferenceId; _potentialReferenceId = ReadIntNullable.Invoke(ctx, reader);
				RdDatabaseReferenceLocation _location; _location = RdDatabaseReferenceLocation.Read.Invoke(ctx, reader);
				
				// The path string is read last because Write puts it out last; reading it earlier
				// would consume bytes that belong to the id.
				return new RdAddDacpacReference(reader.ReadString(), _potentialReferenceId, _location);
			};
			Write = (ctx, writer, value) =>
			{
				WriteIntNullable.Invoke(ctx, writer, value.PotentialReferenceId);
				RdDatabaseReferenceLocation.Write.Invoke(ctx, writer, value.Location);
				writer.Write(value.Path);
				
			};
		}
		
		//custom serializers
		public static CtxReadDelegate<int?> ReadIntNullable = SerializersEx.NullableStruct(Serializers.ReadInt);
		public static CtxWriteDelegate<int?> WriteIntNullable = SerializersEx.NullableStruct(Serializers.WriteInt);
	}
}
