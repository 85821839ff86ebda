// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Core
{
    public class BulletFormat2
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;
        public MsoBulletType Type { get; set; } = MsoBulletType.msoBulletNone;
        public int Character { get; set; } = 8226;
        public Font2 Font { get; } = new Font2();
        public int Number { get; set; } = 1;
        public float RelativeSize { get; set; } = 1f;
        public int StartValue { get; set; } = 1;
        public MsoNumberedBulletStyle Style { get; set; } = MsoNumberedBulletStyle.msoBulletArabicPeriod;
        public MsoTriState UseTextColor { get; set; } = MsoTriState.msoTrue;
        public MsoTriState UseTextFont { get; set; } = MsoTriState.msoTrue;
    }
}
