/*
 * Mirrors a PowerPoint shadow's settings into a keyed property store and back again. FromSource
 * always stores Visible, and reads the other shadow values and the fore color only when Visible is
 * msoTrue. ToTarget writes them back under the same condition, so a hidden shadow carries only its
 * visibility. HasSamePropertyValues compares the stored values with a live shadow and stops at the
 * first difference. The same hp.cas keys pair each stored value with its shadow property in all
 * three methods.
 */
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Base;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using hp = Pridania.Miriro.Common.Model.HelperProperties;

namespace Pridania.Miriro.Common.Model.Ppt
{
    public class ShadowFormat : SyncProperties<Microsoft.Office.Interop.PowerPoint.ShadowFormat>, IExtendedEquatable<ShadowFormat, Microsoft.Office.Interop.PowerPoint.ShadowFormat>
    {

        public ShadowFormat()
        { }

        public ShadowFormat(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName)
        { }

        public override void FromSource(Microsoft.Office.Interop.PowerPoint.ShadowFormat source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
		{
			if (source == null)
			{
				throw new ArgumentNullException(hp.cas(-948989366));
			}

			// Reading happens only when FromSourceCustomPassed returns true for the empty name and
			// this source; otherwise nothing is stored.
			if (FromSourceCustomPassed(customPassed, string.Empty, source))
			{
				// Visible is stored unconditionally so that ToTarget and the comparison can decide
				// whether the remaining values apply.
				SetFromSourceValue<MsoTriState>(hp.cas(-948983220), source.Visible);

				if ((source.Visible == MsoTriState.msoTrue))
				{
					SetFromSourceValue(hp.cas(-948982430), source.Blur);
					// The fore color is read by the stored ColorFormat child, which gets the same
					// error log, type and custom hook.
					Value<ColorFormat>(hp.cas(-948983123)).DoFromSource(source.ForeColor, errorLog, type, customPassed);
					SetFromSourceValue<MsoTriState>(hp.cas(-948982302), source.Obscured);
					// Both offsets pass through Round(4) before they are stored.
					SetFromSourceValue(hp.cas(-948982283), source.OffsetX.Round(4));
					SetFromSourceValue(hp.cas(-948982329), source.OffsetY.Round(4));
					SetFromSourceValue<MsoTriState>(hp.cas(-948982327), source.RotateWithShape);
					SetFromSourceValue(hp.cas(-948985416), source.Size);
					SetFromSourceValue<MsoShadowStyle>(hp.cas(-948982881), source.Style);
					SetFromSourceValue(hp.cas(-948981325), source.Transparency);
				}
			}
		}

		public override void ToTarget(Microsoft.Office.Interop.PowerPoint.ShadowFormat target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
		{
			if (target == null)
			{
				throw new ArgumentNullException(hp.cas(-948989359));
			}

			// Writing happens only when ToTargetCustomPassed returns true for the empty name and
			// this target.
			if (ToTargetCustomPassed(customPassed, string.Empty, target))
			{
				target.Visible = Value<MsoTriState>(hp.cas(-948983220));

				// The remaining values are written only when the stored Visible is msoTrue,
				// matching the values FromSource stored for a visible shadow.
				if (Value<MsoTriState>(hp.cas(-948983220)) == MsoTriState.msoTrue)
				{
					target.Style = Value<MsoShadowStyle>(hp.cas(-948982881));
					target.Blur = Value<float>(hp.cas(-948982430));
					target.OffsetX = Value<float>(hp.cas(-948982283));
					target.OffsetY = Value<float>(hp.cas(-948982329));
					target.RotateWithShape = Value<MsoTriState>(hp.cas(-948982327));
					Value<ColorFormat>(hp.cas(-948983123)).DoToTarget(target.ForeColor, errorLog, type, customPassed);
					target.Transparency = Value<float>(hp.cas(-948981325));
					target.Size = Value<float>(hp.cas(-948985416));
				}
			}
		}

		/// <summary>
		/// Compares two models through IsEqualModelProperties, not a model with a live shadow.
		/// </summary>
		public bool Equals(ShadowFormat other)
		{
			return IsEqualModelProperties(other);
		}

		/// <summary>
		/// Returns Equal when every checked value matches. A differing scalar, or a missing stored
		/// fore color while visible, gives MinorNotEqual. Only the color comparison can give
		/// MajorNotEqual.
		/// </summary>
		public override SameResult HasSamePropertyValues(Microsoft.Office.Interop.PowerPoint.ShadowFormat other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
		{
			var result = SameResult.Equal;
			var resultTemp = SameResult.Equal;

			// Visible is compared first. If it matches but is not msoTrue, no other value is
			// compared and Equal is returned.
			if (!IsEqualLog(other, hp.cas(-948983220), other.Visible, isEqualMethod, hp.cas(-948983284)) )
            {
				return SameResult.MinorNotEqual;
			}

			if (HasEqualValue<MsoTriState>(MsoTriState.msoTrue, hp.cas(-948983220), hp.cas(-948983284)))
			{
				if (!IsEqualLog(other, hp.cas(-948982881), other.Style, isEqualMethod, hp.cas(-948983284)) )
                {
					return SameResult.MinorNotEqual;
				}

				if (!IsEqualLog(other, hp.cas(-948982430), other.Blur, isEqualMethod, hp.cas(-948983284)) )
                {
					return SameResult.MinorNotEqual;
				}

				// The live offsets go through Round() and are cast to float before they are
				// compared.
				if (!IsEqualLog(other, hp.cas(-948982283), (float)other.OffsetX.Round(), isEqualMethod, hp.cas(-948983284)) )
                {
					return SameResult.MinorNotEqual;
				}

				if (!IsEqualLog(other, hp.cas(-948982329), (float)other.OffsetY.Round(), isEqualMethod, hp.cas(-948983284)) )
                {
					return SameResult.MinorNotEqual;
				}

				if (!IsEqualLog(other, hp.cas(-948982327), other.RotateWithShape, isEqualMethod, hp.cas(-948983284)) )
                {
					return SameResult.MinorNotEqual;
				}

				if (!IsEqualLog(other, hp.cas(-948981325), other.Transparency, isEqualMethod, hp.cas(-948983284)) )
                {
					return SameResult.MinorNotEqual;
				}

				if (!IsEqualLog(other, hp.cas(-948985416), other.Size, isEqualMethod, hp.cas(-948983284)) )
                {
					return SameResult.MinorNotEqual;
				}

				// Once visible, a stored fore color is required. A MajorNotEqual from the child is
				// returned at once, while a MinorNotEqual is only kept in result.
				if (HasValue(hp.cas(-948983123)))
				{
					resultTemp = Value<ColorFormat>(hp.cas(-948983123)).DoHasSamePropertyValues(other.ForeColor, errorLog, type, isEqualMethod);

					if (resultTemp == SameResult.MajorNotEqual)
						return resultTemp;
					else if (resultTemp == SameResult.MinorNotEqual)
						result = resultTemp;
				}
				else
				{
					return SameResult.MinorNotEqual;
				}
			}

			// Equal here unless the color comparison reported MinorNotEqual.
			return result;
		}

	}

}
