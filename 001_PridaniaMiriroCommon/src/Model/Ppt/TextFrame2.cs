/*
 * Copies a PowerPoint TextFrame2's layout into the synced property model and writes it back. The
 * layout is the four margins, word wrap, auto-size, both anchors, orientation, and nested
 * TextRange2 and Ruler2 models. ToTarget skips some values depending on the parent and the item
 * type. HasSamePropertyValues compares the stored values with a live frame. A difference in
 * margins, word wrap or orientation, or a missing text range, is major; anchor differences and
 * minor nested differences only lower the result to minor.
 */
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using TextRange2 = Pridania.Miriro.Common.Model.Mso.TextRange2;
using Ruler2 = Pridania.Miriro.Common.Model.Mso.Ruler2;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Common.Model.Mso;
using Microsoft.Office.Core;
using ppt = Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Ppt
{
	public class TextFrame2 : SyncProperties<ppt.TextFrame2>,
		IExtendedEquatable<TextFrame2, ppt.TextFrame2>
	{
		public TextFrame2()
		{ }

		public TextFrame2(ModelProperties parent, string instancePropertyName)
			: base(parent, instancePropertyName)
		{ }

		#region SyncedValues
		/// <summary>
		/// Read-only view of the orientation that FromSource stored.
		/// </summary>
		public MsoTextOrientation Orientation { get { return Value<MsoTextOrientation>(nameof(Orientation)); } }

		public TextRange2 TextRange { get { return Value<TextRange2>(nameof(TextRange)); } }
		#endregion

		#region ICustomFromSource members
		public override void FromSource(ppt.TextFrame2 source,
			List<System.Exception> errorLog, string type, FromSourceCustom customPassed = null)
		{
			if (base.FromSourceCustomPassed(customPassed, string.Empty, source))
			{
				SetFromSourceValue("MarginLeft", source.MarginLeft);
				SetFromSourceValue("MarginRight", source.MarginRight);
				SetFromSourceValue("MarginTop", source.MarginTop);
				SetFromSourceValue("MarginBottom", source.MarginBottom);
				// Stored under its string key and read back in ToTarget as MsoTriState.
				SetFromSourceValue("WordWrap", (MsoTriState)source.WordWrap);
				SetFromSourceValue("AutoSize", source.AutoSize);
				SetFromSourceValue("HorizontalAnchor", source.HorizontalAnchor);
				SetFromSourceValue("VerticalAnchor", source.VerticalAnchor);

				#region Additional Properties
				SetFromSourceValue(nameof(Orientation), source.Orientation);

				// Fills the nested TextRange2 stored under the TextRange key from the source
				// frame's text range.
				Value<TextRange2>(nameof(TextRange)).DoFromSource(source.TextRange,
					errorLog, type, customPassed);
				// The ruler is read only when it has at least one level and the frame holds text;
				// ToTarget writes a ruler only when HasValue finds that entry.
				if (source.Ruler.Levels.Count > 0)
				{
					if (source.HasText == MsoTriState.msoTrue)
					{
						Value<Ruler2>(nameof(Ruler2)).DoFromSource(source.Ruler,
							errorLog, type, customPassed);
					}
				}
				#endregion
			}
		}
		#endregion

		#region ICustomToTarget members
		public override void ToTarget(ppt.TextFrame2 target,
			List<System.Exception> errorLog, string type, ToTargetCustom customPassed = null)
		{
			// A frame whose parent shape reports no text frame is left untouched, before the
			// custom hook is even consulted.
			if (target.Parent is ppt.Shape targetShape &&
				targetShape.HasTextFrame == MsoTriState.msoFalse)
			{
				return;
			}

			if (base.ToTargetCustomPassed(customPassed, string.Empty, target))
			{
				target.MarginLeft = Value<float>("MarginLeft");
				target.MarginRight = Value<float>("MarginRight");
				target.MarginTop = Value<float>("MarginTop");
				target.MarginBottom = Value<float>("MarginBottom");
				// Inside a table cell, word wrap and auto-size are skipped; margins, orientation,
				// anchors and nested content are still written.
				if (!(this.Parent is TableCell))
				{
					target.WordWrap = Value<MsoTriState>("WordWrap");
					// Smart-sticker items keep the target's own AutoSize; the type string is
					// compared with the enum member's name.
					if (type != nameof(Library.LibraryItemType.PridaniaPptSmartSticker))
					{
						target.AutoSize = Value<MsoAutoSize>("AutoSize");
					}
				}
				#region Additional Properties
				target.Orientation = Value<MsoTextOrientation>(nameof(Orientation));
				target.HorizontalAnchor = Value<MsoHorizontalAnchor>("HorizontalAnchor");
				target.VerticalAnchor = Value<MsoVerticalAnchor>("VerticalAnchor");

				// Nested models are written only when an entry exists, so a frame captured without
				// a ruler leaves the target's ruler as it is.
				if (HasValue(nameof(TextRange)))
				{
					Value<TextRange2>(nameof(TextRange)).DoToTarget(target.TextRange,
						errorLog, type, customPassed);
				}
				if (HasValue(nameof(Common.Model.Mso.Ruler2)))
				{
					Value<Ruler2>(nameof(Common.Model.Mso.Ruler2)).DoToTarget(target.Ruler,
						errorLog, type, customPassed);
				}
				#endregion
			}
		}
		#endregion

		#region IEquatable<TextFrame2>, IExtendedEquatable<TextFrame2, ppt.TextFrame2> members
		public bool Equals(TextFrame2 other)
		{
			return IsEqualModelProperties(other);
		}

		public override SameResult HasSamePropertyValues(ppt.TextFrame2 other, List<System.Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
		{
			// Checks run in a fixed order and the first major difference returns at once; anchor
			// mismatches set MinorNotEqual and checking goes on. Example: equal margins and wrap,
			// a different VerticalAnchor, and an equal orientation and text range give
			// MinorNotEqual.
			var rValue = SameResult.Equal;

			var rValue2 = SameResult.Equal;
			if (!IsEqualLog(other, "MarginLeft", other.MarginLeft, isEqualMethod,
				nameof(HasSamePropertyValues)))
			{
				return SameResult.MajorNotEqual;
			}

			if (!IsEqualLog(other, "MarginRight", other.MarginRight, isEqualMethod,
				nameof(HasSamePropertyValues)))
			{
				return SameResult.MajorNotEqual;
			}

			if (!IsEqualLog(other, "MarginTop", other.MarginTop, isEqualMethod,
				nameof(HasSamePropertyValues)))
			{
				return SameResult.MajorNotEqual;
			}

			if (!IsEqualLog(other, "MarginBottom", other.MarginBottom, isEqualMethod,
				nameof(HasSamePropertyValues)))
			{
				return SameResult.MajorNotEqual;
			}

			if (!IsEqualLog(other, "WordWrap", other.WordWrap, isEqualMethod,
				nameof(HasSamePropertyValues)))
			{
				return SameResult.MajorNotEqual;
			}

			if (!IsEqualLog(other, "HorizontalAnchor", other.HorizontalAnchor,
				isEqualMethod, nameof(HasSamePropertyValues)))
			{
				rValue = SameResult.MinorNotEqual;
			}

			if (!IsEqualLog(other, "VerticalAnchor", other.VerticalAnchor,
				isEqualMethod, nameof(HasSamePropertyValues)))
			{
				rValue = SameResult.MinorNotEqual;
			}

			if (!IsEqualLog(other, nameof(Orientation), other.Orientation,
				isEqualMethod, nameof(HasSamePropertyValues)))
			{
				return SameResult.MajorNotEqual;
			}

			if (HasValue(nameof(TextRange)))
			{
				// A major difference in the text range wins; a minor one lowers the result to
				// minor, and Equal keeps whatever the anchor checks produced.
				rValue2 = Value<TextRange2>(nameof(TextRange)).DoHasSamePropertyValues(
					other.TextRange, errorLog, type, isEqualMethod);
				if (rValue2 == SameResult.MajorNotEqual)
					return rValue2;
				if(rValue2 == SameResult.MinorNotEqual)
					rValue = rValue2;
			}
			else
			{
				// With no stored text range the frame is reported as MajorNotEqual.
				rValue = SameResult.MajorNotEqual;
			}
			return rValue;
		}
		#endregion
	}
}
