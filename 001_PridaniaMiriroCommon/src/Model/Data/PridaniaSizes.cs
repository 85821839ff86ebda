/*
 * Size specifications of three kinds: a fixed pixel size, "grow" and "inherit from parent". Each
 * kind reports its kind through Type, clones itself, compares by value and converts to or from an
 * XElement named PridaniaSize whose "type" attribute holds the kind. MinSize lives in the base and
 * takes part in every Equals. Only the fixed kind carries extra data.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using Pridania.Miriro.Common.Base;

namespace Pridania.Miriro.Common.Model.Data
{

    public abstract class PridaniaSize : ICloneable, ISerializable, IEquatable<PridaniaSize>
    {
        private float _minSize;

        public abstract PridaniaSizeType Type { get; }
        public abstract object Clone();
        public abstract XElement ToElement();
        public abstract void FromElement(XElement element);
        public abstract bool Equals(PridaniaSize other);

        public float MinSize { get { return _minSize; } set { _minSize = value; } }
    }

    public class PridaniaSizeFixed : PridaniaSize, IEquatable<PridaniaSizeFixed>
    {
        private float _size;

        public PridaniaSizeFixed()
        {
        }

        public PridaniaSizeFixed(float size)
        {
            Size = size;
        }
        
        public float Size { get { return _size; } set { _size = value; } }
        public override PridaniaSizeType Type => PridaniaSizeType.Fixed;

        /// <summary>
        /// The format puts Size before "px", so 12.5 gives "12.5px". No format provider is given,
        /// so the number uses the current culture.
        /// </summary>
        public override string ToString() => String.Format("{1}{0}", "px",
            Size);

        /// <summary>
        /// The clone is built from Size alone.
        /// </summary>
        public override object Clone() => new PridaniaSizeFixed(Size);
        public override bool Equals(PridaniaSize other)
        {
            var eq = false;
            // A null other gives a null Type, which never equals Type, so the result is false. The
            // cast below relies on a Fixed Type meaning the object is a PridaniaSizeFixed.
            if (other?.Type == Type)
            {
                eq = MinSize == other.MinSize && Size == ((PridaniaSizeFixed) other).Size;
            }
            return eq;
        }

        public bool Equals(PridaniaSizeFixed other)
        {
            // With a null other, the lifted comparison MinSize == null is false, so the result is
            // false.
            return MinSize == other?.MinSize && Size == other?.Size;
        }

        public override XElement ToElement()
        {
            // Produces <PridaniaSize type="px"><value>…</value></PridaniaSize>. LINQ to XML writes
            // the float in invariant form, which matches the invariant parse in FromElement.
            return new XElement(nameof(PridaniaSize),
                    new XAttribute("type", "px"),
                    new XElement("value", Size));
        }

        public override void FromElement(XElement element)
        {
            // A null element leaves Size unchanged.
            if (element != null)
            {                
                float size = 0f;
                // If parsing fails, size stays 0 and Size becomes 0. MinSize is not read from the
                // element.
                float.TryParse(element.Element("value").Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out size);
                Size = size;
            }
        }
    }

    public class PridaniaSizeGrow : PridaniaSize, IEquatable<PridaniaSizeGrow>
    {
        public PridaniaSizeGrow()
        {
        }

        public override PridaniaSizeType Type => PridaniaSizeType.Grow;
        public override object Clone() => new PridaniaSizeGrow();
        public override bool Equals(PridaniaSize other)
        {
            var eq = false;
            if (other?.Type == Type)
            {
                // Grow has no data of its own, so two grow sizes are equal exactly when their
                // MinSize values are equal.
                eq = MinSize == other.MinSize;
            }
            return eq;
        }

        public bool Equals(PridaniaSizeGrow other)
        {
            return MinSize == other?.MinSize;
        }

        public override string ToString() => "grow";
        public override XElement ToElement()
        {
            // The type attribute alone identifies a grow size, so no child element is written.
            return new XElement(nameof(PridaniaSize),
                new XAttribute("type", "grow"));
        }

        /// <summary>
        /// There is nothing to read, because the element carries only the type attribute.
        /// </summary>
        public override void FromElement(XElement element)
        {
            
        }
    }

    public class PridaniaSizeInheritParent : PridaniaSize, IEquatable<PridaniaSizeInheritParent>
    {
        public PridaniaSizeInheritParent()
        {
        }

        public override PridaniaSizeType Type => PridaniaSizeType.InheritParent;
        public override object Clone() => new PridaniaSizeInheritParent();
        public override bool Equals(PridaniaSize other)
        {
            var eq = false;
            if (other?.Type == Type)
            {
                // Inherit carries no data of its own, so only MinSize is compared.
                eq = MinSize == other.MinSize;
            }
            return eq;
        }

        public bool Equals(PridaniaSizeInheritParent other)
        {
            return MinSize == other?.MinSize;
        }

        public override string ToString() => "inherit";
        public override XElement ToElement()
        {
            return new XElement(nameof(PridaniaSize),
                new XAttribute("type", "inherit"));
        }

        /// <summary>
        /// There is nothing to read; the "inherit" type attribute is the whole content.
        /// </summary>
        public override void FromElement(XElement element)
        {
            
        }
    }
}
