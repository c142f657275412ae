/*
 * Declares the typed view of the last evaluation: the value it succeeded with and that value's
 * full and lite metadata types, the number of synthetic variables it created, its app domain id
 * and a settable value. SuccessEvalInfo is a mutable value struct with memberwise equality,
 * hashing, printing and deconstruction over its three fields. SuccessEvalResult is nullable, so
 * null means that no success is recorded. That differs from a recorded success whose value is
 * null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Metadata.IL;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.EvaluateResultValueTracker
{
    public interface IEvaluateResultHolder<TValue> : IEvaluateResultHolder
    {
        SuccessEvalInfo? SuccessEvalResult { get; }

        /// <summary>
        /// Counts synthetic variables since the current evaluation started; the holder resets it to
        /// zero when an evaluation starts.
        /// </summary>
        int CreatedSyntheticVariablesCountWithinCall { get; }

        /// <summary>
        /// Taken from the frame when an evaluation starts.
        /// </summary>
        ulong DomainId { get; }

        /// <summary>
        /// Settable from outside; the holder clears it to null when an evaluation starts.
        /// </summary>
        IValue<TValue> Value { get; set; }

        public struct SuccessEvalInfo : IEquatable<SuccessEvalInfo>
        {
            private TValue evalSuccessValue;

            /// <summary>
            /// Can be null: the holder fills it only when the lite type is a JetMetadataTypeLite.
            /// </summary>
            private IMetadataType evalSuccessType;

            private IMetadataTypeLite typeLite;

            public TValue EvalSuccessValue
            {
                // A readonly getter can be called on a readonly copy of the struct without a
                // defensive copy.
                readonly get
                {
                    return this.evalSuccessValue;
                }
                set
                {
                    this.evalSuccessValue = value;
                }
            }

            public IMetadataType EvalSuccessType
            {
                readonly get
                {
                    return this.evalSuccessType;
                }
                set
                {
                    this.evalSuccessType = value;
                }
            }

            public IMetadataTypeLite TypeLite
            {
                readonly get
                {
                    return this.typeLite;
                }
                set
                {
                    this.typeLite = value;
                }
            }

            /// <summary>
            /// Sets the fields directly, skipping the setters.
            /// </summary>
            public SuccessEvalInfo(TValue EvalSuccessValue, IMetadataType EvalSuccessType, IMetadataTypeLite TypeLite)
            {
                this.evalSuccessValue = EvalSuccessValue;
                this.evalSuccessType = EvalSuccessType;
                this.typeLite = TypeLite;
            }

            /// <summary>
            /// Produces text like "SuccessEvalInfo { EvalSuccessValue = v, EvalSuccessType = t,
            /// TypeLite = l }". PrintMembers always returns true, so a space always comes before
            /// the closing brace.
            /// </summary>
            public override readonly string ToString()
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                stringBuilder.Append("SuccessEvalInfo");
                stringBuilder.Append(" { ");
                if (this.PrintMembers(stringBuilder))
                {
                    stringBuilder.Append(' ');
                }

                stringBuilder.Append('}');
                return stringBuilder.ToString();
            }

            private readonly bool PrintMembers(System.Text.StringBuilder builder)
            {
                builder.Append("EvalSuccessValue = ");
                // The cast selects Append(object), which appends nothing for null.
                builder.Append((object)this.EvalSuccessValue);
                builder.Append(", EvalSuccessType = ");
                builder.Append((object)this.EvalSuccessType);
                builder.Append(", TypeLite = ");
                builder.Append((object)this.TypeLite);
                return true;
            }

            public static bool operator !=(SuccessEvalInfo left, SuccessEvalInfo right)
            {
                return !(left == right);
            }

            /// <summary>
            /// Delegates to Equals(SuccessEvalInfo), so the operators and Equals always agree.
            /// </summary>
            public static bool operator ==(SuccessEvalInfo left, SuccessEvalInfo right)
            {
                return left.Equals(right);
            }

            public override readonly int GetHashCode()
            {
                // Folds the three field hashes by multiply-and-add with a fixed factor. The
                // default comparer hashes null as 0, so null fields are allowed, and overflow
                // wraps in the default unchecked context.
                return ((EqualityComparer<TValue>.Default.GetHashCode(this.evalSuccessValue) * -1521134295 + EqualityComparer<IMetadataType>.Default.GetHashCode(this.evalSuccessType)) * -1521134295 + EqualityComparer<IMetadataTypeLite>.Default.GetHashCode(this.typeLite));
            }

            public override readonly bool Equals(object obj)
            {
                // Null or a boxed value of any other type gives false.
                if (obj is SuccessEvalInfo)
                {
                    return this.Equals((SuccessEvalInfo)obj);
                }

                return false;
            }

            public readonly bool Equals(SuccessEvalInfo other)
            {
                // Every field must match under its type's default comparer; the value is compared
                // first, then the two types.
                if (EqualityComparer<TValue>.Default.Equals(this.evalSuccessValue, other.evalSuccessValue) && EqualityComparer<IMetadataType>.Default.Equals(this.evalSuccessType, other.evalSuccessType))
                {
                    return EqualityComparer<IMetadataTypeLite>.Default.Equals(this.typeLite, other.typeLite);
                }

                return false;
            }

            /// <summary>
            /// Allows var (value, type, lite) = info.
            /// </summary>
            public readonly void Deconstruct(out TValue EvalSuccessValue, out IMetadataType EvalSuccessType, out IMetadataTypeLite TypeLite)
            {
                EvalSuccessValue = this.EvalSuccessValue;
                EvalSuccessType = this.EvalSuccessType;
                TypeLite = this.TypeLite;
            }
        }
    }
}
