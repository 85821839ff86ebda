/*
 * Shape formatting model that adds an ID; its overrides call the Ppt.Shape versions unchanged, and
 * the short DoToTarget overload passes an empty type, so styles can be read, applied and compared
 * exactly as any shape model.
 */
using Pridania.Miriro.Common.Model.Base;
using powerpoint = Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// The formatting of a shape kept by a table layout, with the ID it is stored under.
    /// </summary>
    public class PridaniaPptShapeStyle : Ppt.Shape
    {
        public string ID
        {
            get { return Value<string>(); }
            set { SetValue(value); }
        }

        public override void DoFromSource(powerpoint.Shape source, string type, FromSourceCustom doCheckPropertyValue = null)
        {
            base.DoFromSource(source, type, doCheckPropertyValue);
        }

        /// <summary>
        /// Writes this style onto a shape with an empty type string, for callers that have no type
        /// to give the hook.
        /// </summary>
        public void DoToTarget(powerpoint.Shape target, ToTargetCustom pass = null)
        {
            DoToTarget(target, string.Empty, pass);
        }

        public override void DoToTarget(powerpoint.Shape target, string type, ToTargetCustom doCheckPropertyValue = null)
        {
            base.DoToTarget(target, type, doCheckPropertyValue);
        }

        public override SameResult DoHasSamePropertyValues(powerpoint.Shape other, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            return base.DoHasSamePropertyValues(other, type, isEqualMethod);
        }
    }
}
