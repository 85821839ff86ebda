// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoShapeType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoShapeType
    {
        msoShapeTypeMixed = -2,
        msoAutoShape = 1,
        msoCallout = 2,
        msoChart = 3,
        msoComment = 4,
        msoFreeform = 5,
        msoGroup = 6,
        msoEmbeddedOLEObject = 7,
        msoFormControl = 8,
        msoLine = 9,
        msoLinkedOLEObject = 10,
        msoLinkedPicture = 11,
        msoOLEControlObject = 12,
        msoPicture = 13,
        msoPlaceholder = 14,
        msoTextEffect = 15,
        msoMedia = 16,
        msoTextBox = 17,
        msoScriptAnchor = 18,
        msoTable = 19,
        msoCanvas = 20,
        msoDiagram = 21,
        msoInk = 22,
        msoInkComment = 23,
        msoSmartArt = 24,
        msoSlicer = 25,
        msoWebVideo = 26,
        msoContentApp = 27,
        msoGraphic = 28,
        msoLinkedGraphic = 29,
        mso3DModel = 30,
        msoLinkedModel3D = 31
    }
}
