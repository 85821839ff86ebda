// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Core
{
    /// <summary>
    /// Each property here starts at a fixed value, such as Calibri at 18 points. In Office, a Font2
    /// reports the formatting of the text it was taken from.
    /// </summary>
    public class Font2
    {
        public string Name { get; set; } = "Calibri";
        public float Size { get; set; } = 18f;
        public MsoTriState Bold { get; set; } = MsoTriState.msoFalse;
        public MsoTriState Italic { get; set; } = MsoTriState.msoFalse;
        public float BaselineOffset { get; set; }
        public MsoTriState Subscript { get; set; } = MsoTriState.msoFalse;
        public MsoTriState Superscript { get; set; } = MsoTriState.msoFalse;
        public MsoTextUnderlineType UnderlineStyle { get; set; } = MsoTextUnderlineType.msoNoUnderline;
        public ColorFormat UnderlineColor { get; } = new ColorFormat();
        public FillFormat Fill { get; } = new FillFormat();
        public LineFormat Line { get; } = new LineFormat { Visible = MsoTriState.msoFalse };
        public MsoTextCaps Caps { get; set; } = MsoTextCaps.msoNoCaps;
        public MsoTriState Equalize { get; set; } = MsoTriState.msoFalse;
        public MsoTextStrike Strike { get; set; } = MsoTextStrike.msoNoStrike;
        public ReflectionFormat Reflection { get; } = new ReflectionFormat();
        public GlowFormat Glow { get; } = new GlowFormat();
        public ShadowFormat Shadow { get; } = new ShadowFormat();
        public ColorFormat Highlight { get; } = new ColorFormat();
    }
}
