using System.Linq;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// Sample data with a column for each column of a table layout, headed by its kind's letter, to draw the layout as a design.
    /// </summary>
    public class LegacyGenerationDataProvider : TemplateDataProvider
    {
        public LegacyGenerationDataProvider(PridaniaPptTableLayout layout)
            : base(layout.Columns.Select(c => Code(c.ModelColumnTypeName)).ToList())
        {
        }

        private static string Code(string modelColumnTypeName)
        {
            if (modelColumnTypeName == typeof(TextboxColumn).FullName) return "T";
            if (modelColumnTypeName == typeof(CheckBoxColumn).FullName) return "C";
            if (modelColumnTypeName == typeof(NumberColumn).FullName) return "N";
            if (modelColumnTypeName == typeof(ProgressbarColumn).FullName) return "P";
            if (modelColumnTypeName == typeof(HarveyBallColumn).FullName) return "H";
            if (modelColumnTypeName == typeof(TrendColumn).FullName) return "TR";
            if (modelColumnTypeName == typeof(RagColumn).FullName) return "R";
            if (modelColumnTypeName == typeof(DateColumn).FullName) return "D";
            return "S";
        }
    }
}
