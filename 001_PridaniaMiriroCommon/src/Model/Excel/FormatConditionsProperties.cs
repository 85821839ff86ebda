/*
 * Holds synchronisable properties for an Excel format-conditions collection, storing its condition
 * entries as a list under one key in the base property store.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;
using Microsoft.Office.Interop.Excel;

namespace Pridania.Miriro.Common.Model.Excel
{
    internal sealed partial class FormatConditionsProperties : SyncProperties<FormatConditions>, IExtendedEquatable<FormatConditionsProperties, FormatConditions>, IEquatable<FormatConditionsProperties>
    {
        public FormatConditionsProperties()
        {
        }

        private List<FormatConditionProperties> Conditions
        {
            get { return base.Value<List<FormatConditionProperties>>("<conditions-key>"); }
        }

        public override void FromSource(FormatConditions source, List<Exception> errors, string path, FromSourceCustom custom = null)
        {
            // When the custom check passes for this source, the stored condition list is emptied;
            // the source itself is not read here.
            if (FromSourceCustomPassed(custom, string.Empty, source))
            {
                Conditions.Clear();
            }
        }
    }
}
