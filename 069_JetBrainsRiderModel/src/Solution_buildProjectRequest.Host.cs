/*
 * Describes a request to build one project, named by a unique project name, under a named
 * configuration, with a flag for whether to wait for the build. The class is immutable after
 * construction. It offers value equality, tuple deconstruction and printing. Its Read and Write
 * delegates move the three fields in one fixed order: configuration name, unique project name,
 * flag.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Model {
	public sealed class Solution_buildProjectRequest : JetBrains.Rd.Base.IPrintable, System.IEquatable<Solution_buildProjectRequest> {
    	[JetBrains.Annotations.NotNull]
    	public string ConfigurationName { get; private set; }
    	
    	[JetBrains.Annotations.NotNull]
    	public string UniqueProjectName { get; private set; }
    	
    	public bool WaitForBuild { get; private set; }
    	
    	
    	/// <summary>
    	/// Both strings must be non-null and are stored as given; the flag needs no check.
    	/// </summary>
    	public Solution_buildProjectRequest([JetBrains.Annotations.NotNull] string configurationName, [JetBrains.Annotations.NotNull] string uniqueProjectName, bool waitForBuild) {
    		if (configurationName == null) throw new System.ArgumentNullException("configurationName");
    		if (uniqueProjectName == null) throw new System.ArgumentNullException("uniqueProjectName");
    		ConfigurationName = configurationName;
    		UniqueProjectName = uniqueProjectName;
    		WaitForBuild = waitForBuild;
    	}
    	
    	public void Deconstruct([JetBrains.Annotations.NotNull] out string configurationName, [JetBrains.Annotations.NotNull] out string uniqueProjectName, out bool waitForBuild) {
    		configurationName = ConfigurationName;
    		uniqueProjectName = UniqueProjectName;
    		waitForBuild = WaitForBuild;
    	}
    	
    	#region Equals/GetHashCode
    	public override bool Equals(object obj) {
    		if (obj == null) return false;
    		if (ReferenceEquals(this, obj)) return true;
    		if (obj.GetType() != this.GetType()) return false;
    		return Equals((Solution_buildProjectRequest)obj);
    	}
    	
    	public bool Equals(Solution_buildProjectRequest other) {
    		if (other == null) return false;
    		if (ReferenceEquals(this, other)) return true;
    		
    		// Two requests match only when all three fields match, so the same project and
    		// configuration with different wait flags are distinct keys.
    		return 
    			ConfigurationName == other.ConfigurationName &&
    			UniqueProjectName == other.UniqueProjectName &&
    			WaitForBuild == other.WaitForBuild;
    		
    	}
    	
    	public override int GetHashCode() {
    		unchecked {
    			var hash = 0;
    			hash = hash * 31 + ConfigurationName.GetHashCode();
    			hash = hash * 31 + UniqueProjectName.GetHashCode();
    			// A bool hashes to 1 for true and 0 for false. With string hashes 2 and 3, the
    			// result is (2 * 31 + 3) * 31 + 1 = 2016 when waiting and 2015 otherwise.
    			hash = hash * 31 + WaitForBuild.GetHashCode();
    			return hash;
    		}
    	}
    	#endregion
    	
    	
    	#region Printable
    	/// <summary>
    	/// Prints a block with each field on its own indented line under the type name; ToString
    	/// reuses this with a single-line printer and returns its text.
    	/// </summary>
    	public void Print(JetBrains.Rd.Util.PrettyPrinter printer) {
    		printer.Println("Solution_buildProjectRequest (");
    		using (printer.IndentCookie()) {
    			printer.Print("configurationName = "); ConfigurationName.PrintEx(printer); printer.Println();
    			printer.Print("uniqueProjectName = "); UniqueProjectName.PrintEx(printer); printer.Println();
    			printer.Print("waitForBuild = "); WaitForBuild.PrintEx(printer); printer.Println();
    		}
    		printer.Print(")");
    	}
    	
    	public override string ToString() {
    		var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
    		Print(printer);
    		return printer.ToString();
    	}
    	#endregion
    	
    	
    	#region Serializer
    	public static JetBrains.Rd.CtxReadDelegate<Solution_buildProjectRequest> Read = (ctx, reader) =>
    	{
    	  var configurationName = reader.ReadString();
    	  var uniqueProjectName = reader.ReadString();
    	  // The flag is read last, after both strings, matching Write; reading it earlier would
    	  // shift every field that follows.
    	  var waitForBuild = reader.ReadBool();
    	  return new Solution_buildProjectRequest(configurationName, uniqueProjectName, waitForBuild);
    	};
    	
    	public static JetBrains.Rd.CtxWriteDelegate<Solution_buildProjectRequest> Write = (ctx, writer, value) =>
    	{
    	  writer.Write(value.ConfigurationName);
    	  writer.Write(value.UniqueProjectName);
    	  writer.Write(value.WaitForBuild);
    	};
    	#endregion
    	
    }
}
