/*
 * Pairs a location string with a set of publish parameters in one message that can be compared,
 * hashed, printed and sent over an Rd protocol. The constructor requires both values. Read and
 * Write put the location first and then hand the parameters to RdPublishParameters' own
 * serializers, so the two delegates must keep that order.
 */
using System;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
    public sealed class RdSaveAsPublishProfileRequest : IPrintable, IEquatable<RdSaveAsPublishProfileRequest>
    {
        public string Location { get; private set;}
        public RdPublishParameters Parameters { get; private set;}
        
        public RdSaveAsPublishProfileRequest( //constructor
            System.String location,RdPublishParameters parameters) //params
        { //ctor body
            // Nulls are refused because Equals, GetHashCode and the Write delegate use both values
            // without null checks.
            if (location == null) throw new System.ArgumentNullException("location");
            if (parameters == null) throw new System.ArgumentNullException("parameters");
            
            Location = location;
            Parameters = parameters;
        }
        public void Deconstruct(out string location, out RdPublishParameters parameters)
        {
        	location = Location; //output param
        	parameters = Parameters; //output param
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSaveAsPublishProfileRequest)obj);
        }
        
        public bool Equals(RdSaveAsPublishProfileRequest other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // String == compares characters ordinally, so locations that differ only in letter
            // case are unequal; the parameters decide by their own Equals.
            return 
                Location == other.Location &&
                Parameters.Equals(other.Parameters);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                var __r = 0;
                // With a location hash L and a parameters hash P, the result is L*31 + P, wrapping
                // on overflow inside unchecked. String hash codes are not guaranteed to stay the
                // same across processes, so this value must not be stored or sent.
                __r = __r * 31 + Location.GetHashCode();
                __r = __r * 31 + Parameters.GetHashCode();
                return __r;
            }
        }
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSaveAsPublishProfileRequest (");
            using (printer.IndentCookie())
            {
                printer.Print("location = "); Location.PrintEx(printer); printer.Println();
                printer.Print("parameters = "); Parameters.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }
        public override string ToString()
        {
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
        
        public static CtxReadDelegate<RdSaveAsPublishProfileRequest> Read = (ctx, reader) =>
        {
             // The location is read first and then the nested parameters, mirroring Write below;
             // the constructor then checks both for null again.
             var location = reader.ReadString(); //String: location
             var parameters = RdPublishParameters.Read(ctx, reader);
            var res = new RdSaveAsPublishProfileRequest(
            location, parameters);
            return res;
         };
        
        public static CtxWriteDelegate<RdSaveAsPublishProfileRequest> Write = (ctx, writer, value) =>
        {
             var location = value.Location;
             var parameters = value.Parameters;
            writer.Write(location); //String: location
            RdPublishParameters.Write(ctx, writer, parameters);
        };
    }
}
