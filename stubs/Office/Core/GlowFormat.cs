// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Core
{
    public class GlowFormat
    {
        public ColorFormat Color { get; } = new ColorFormat();
        public float Radius { get; set; }
        public float Transparency { get; set; }
    }
}
