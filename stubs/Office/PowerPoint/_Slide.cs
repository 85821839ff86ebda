// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): the slide interface that Slide implements.
namespace Microsoft.Office.Interop.PowerPoint
{
    public interface _Slide
    {
        int SlideID { get; }

        Shapes Shapes { get; }
    }
}
