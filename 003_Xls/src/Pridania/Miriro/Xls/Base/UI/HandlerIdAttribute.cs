/*
 * Binds a handler class to one or more ribbon control ids, optionally limiting when those controls
 * are available.
 */
using System;

namespace Pridania.Miriro.Xls.Base.UI
{
    [AttributeUsage(AttributeTargets.Class)]
    public class HandlerIdAttribute : Attribute
    {
        public readonly string[] ControlIds;
        /// <summary>
        /// This stays Always unless the two-argument constructor sets it.
        /// </summary>
        public readonly RibbonItemAvailable Available = RibbonItemAvailable.Always;

        public HandlerIdAttribute(params string[] controlIds)
        {
            this.ControlIds = controlIds;
        }

        public HandlerIdAttribute(RibbonItemAvailable available, params string[] controlIds)
        {
            this.ControlIds = controlIds;
            this.Available = available;
        }
    }
}
