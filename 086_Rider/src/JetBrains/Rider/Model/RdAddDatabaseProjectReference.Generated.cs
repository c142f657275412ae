/*
 * Carries a request to add a reference to a database project, holding only the optional id and the
 * location from the base class. It compares, hashes and prints those two values. Its static Read
 * and Write delegates send the id and then the location. The base class's polymorphic serializer
 * reaches them once this type is registered in IdeaToRiderModel.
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




namespace JetBrains.Rider.Model
{
	/// <summary>
	/// <c>Database project reference to be added with given optional identifier</c>
	/// </summary>
	public sealed class RdAddDatabaseProjectReference : RdAddDatabaseReference
	{
		//constructors
		
		public RdAddDatabaseProjectReference([CanBeNull] int? potentialReferenceId, [NotNull] RdDatabaseReferenceLocation location) : base(potentialReferenceId, location)
		{
		}

		//auxiliary
		#region equals
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			// Equals(object) first requires the exact runtime type, so a project reference never
			// equals a dacpac reference that has the same id and location.
			return Equals((RdAddDatabaseProjectReference) obj);
		}
		
		public bool Equals(RdAddDatabaseProjectReference other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			
			// Same id rule as the dacpac request, both null or both the same value, and after that
			// the locations must be equal.
			return		((PotentialReferenceId == null && other.PotentialReferenceId == null) || (PotentialReferenceId != null && other.PotentialReferenceId != null && PotentialReferenceId == other.PotentialReferenceId)) && Equals(Location, other.Location);
		}
		
		#endregion
		#region hash code
		public override int GetHashCode()
		{
			int __r = 0;
			// The hash is the id hash (or 0) times 31 plus the location hash; with a null id it is
			// just the location hash.
			__r = __r * 31 + (PotentialReferenceId != null ? PotentialReferenceId.GetHashCode() : 0);
			__r = __r * 31 + Location.GetHashCode();
			return __r;
		}
		#endregion
		#region pretty print
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdAddDatabaseProjectReference (");
			using (printer.IndentCookie())
			{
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
		public static new CtxReadDelegate<RdAddDatabaseProjectReference> Read;
		public static new CtxWriteDelegate<RdAddDatabaseProjectReference> Write;

		static RdAddDatabaseProjectReference()
		{
			Read = (ctx, reader) =>
			{
				// Read and Write keep the same order, id then location; changing one without the
				// other would misread every value after the id.
				int? _potentialReferenceId; _potentialReferenceId = ReadIntNullable.Invoke(ctx, reader);
				RdDatabaseReferenceLocation _location; _location = RdDatabaseReferenceLocation.Read.Invoke(ctx, reader);
				
				return new RdAddDatabaseProjectReference(_potentialReferenceId, _location);
			};
			Write = (ctx, writer, value) =>
			{
				WriteIntNullable.Invoke(ctx, writer, value.PotentialReferenceId);
				RdDatabaseReferenceLocation.Write.Invoke(ctx, writer, value.Location);
				
			};
		}
		
		//custom serializers
		public static CtxReadDelegate<int?> ReadIntNullable = SerializersEx.NullableStruct(Serializers.ReadInt);
		public static CtxWriteDelegate<int?> WriteIntNullable = SerializersEx.NullableStruct(Serializers.WriteInt);
	}
}
