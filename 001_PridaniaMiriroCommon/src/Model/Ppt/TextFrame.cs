/*
 * Mirrors a PowerPoint text frame into the synced property model and back by holding one nested
 * TextRange model under the key "TextRange". FromSource builds that nested model from the source
 * frame's text range. ToTarget pushes it into the target frame's text range. HasSamePropertyValues
 * runs the nested comparison only when the entry exists.
 */
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;
using Microsoft.Office.Core;
using ppt = Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Ppt
{
	public class TextFrame : SyncProperties<ppt.TextFrame>,
		IExtendedEquatable<TextFrame, ppt.TextFrame>
	{
		public TextFrame()
		{ }

		public TextFrame(ModelProperties parent, string instancePropertyName)
			: base(parent, instancePropertyName)
		{ }

		public override void FromSource(Microsoft.Office.Interop.PowerPoint.TextFrame source,
			List<System.Exception> errorLog, string type, FromSourceCustom customPassed = null)
		{
			// The nested model is built only when FromSourceCustomPassed returns true for the
			// passed hook.
			if (base.FromSourceCustomPassed(customPassed, string.Empty, source))
			{
				// The TextRange constructor reads source.TextRange itself, so the model already
				// holds its font runs when it is stored on the next line.
				TextRange addedTextRange = new TextRange(this, nameof(TextRange),
					source.TextRange, errorLog, type,
					customPassed);
				SetFromSourceValue(nameof(TextRange), addedTextRange);
			}
		}

		public override void ToTarget(ppt.TextFrame target,
			List<System.Exception> errorLog, string type, ToTargetCustom customPassed = null)
		{
			if (base.ToTargetCustomPassed(customPassed, string.Empty, target))
			{
				// Reads the TextRange entry stored by FromSource and writes it into the target's
				// text range.
				base.Value<TextRange>(nameof(TextRange)).DoToTarget(target.TextRange,
					errorLog, type, customPassed);
			}
		}

		#region IEquatable<TextFrame>, IExtendedEquatable<TextFrame, ppt.TextFrame> members
		public bool Equals(TextFrame other)
		{
			return IsEqualModelProperties(other);
		}

		public override SameResult HasSamePropertyValues(ppt.TextFrame other,
			List<System.Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
		{
			var rValue = SameResult.Equal;
			// The nested comparison runs only when FromSource has stored a text range.
			if (HasValue(nameof(TextRange)))
			{
				Value<TextRange>(nameof(TextRange)).DoHasSamePropertyValues(other.TextRange,
					errorLog, type, isEqualMethod);
			}
			else
			{
				rValue = SameResult.Equal;
			}

			return rValue;
		}
		#endregion
	}
}
