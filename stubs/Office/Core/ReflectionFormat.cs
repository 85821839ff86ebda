// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Core
{
    public class ReflectionFormat
    {
        public MsoReflectionType Type { get; set; } = MsoReflectionType.msoReflectionTypeNone;
        public float Blur { get; set; }
        public float Offset { get; set; }
        public float Size { get; set; }
        public float Transparency { get; set; }
    }
}
