using System;
using System.Collections.Generic;
using System.Linq;

namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// Base class of objects that are equal when their values are equal.
    /// Derived classes name the values that count in <see cref="GetEqualityComponents"/>.
    /// </summary>
    [Serializable]
    public abstract class ValueObject
    {
        /// <summary>
        /// The values that make up the identity of this object, in a fixed order.
        /// </summary>
        /// <returns>Equality components</returns>
        protected abstract IEnumerable<object> GetEqualityComponents();

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj == null || obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.GetEqualityComponents().SequenceEqual(((ValueObject)obj).GetEqualityComponents());
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return this.GetEqualityComponents()
                    .Aggregate(17, (hash, component) => hash * 23 + (component?.GetHashCode() ?? 0));
            }
        }

        public static bool operator ==(ValueObject left, ValueObject right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }

            return left.Equals(right);
        }

        public static bool operator !=(ValueObject left, ValueObject right)
        {
            return !(left == right);
        }
    }
}
