/*
 * Format strings for PowerPoint add-in labels; {0} receives a count.
 */
namespace Pridania.Miriro.Ppt
{
    public static class PptLabels
    {
        public const string ColumnActions_ConditionalFormatCountLabel = "{0} conditional format rule(s)";
    }
}
