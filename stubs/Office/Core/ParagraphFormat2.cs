// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Core
{
    public class ParagraphFormat2
    {
        /// <summary>
        /// These are only stored values; Office applies them to the range's paragraphs and reads
        /// back a mixed value when those paragraphs differ.
        /// </summary>
        public MsoParagraphAlignment Alignment { get; set; } = MsoParagraphAlignment.msoAlignLeft;
        public MsoBaselineAlignment BaselineAlignment { get; set; } = MsoBaselineAlignment.msoBaselineAlignAuto;
        public BulletFormat2 Bullet { get; } = new BulletFormat2();
        public float FirstLineIndent { get; set; }
        public int IndentLevel { get; set; } = 1;
        public float LeftIndent { get; set; }
        public MsoTriState LineRuleAfter { get; set; } = MsoTriState.msoFalse;
        public MsoTriState LineRuleBefore { get; set; } = MsoTriState.msoFalse;
        public float SpaceAfter { get; set; }
        public float SpaceBefore { get; set; }
        public float SpaceWithin { get; set; } = 1f;
        public MsoTextDirection TextDirection { get; set; } = MsoTextDirection.msoTextDirectionLeftToRight;
    }
}
