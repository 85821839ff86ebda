// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoShapeType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoShapeType
    {
        msoShapeTypeMixed = -2,
        msoAutoShape = 1,
        msoChart = 3,
        msoFreeform = 5,
        msoGroup = 6,
        msoEmbeddedOLEObject = 7,
        msoLine = 9,
        msoLinkedOLEObject = 10,
        msoOLEControlObject = 12,
        msoPicture = 13,
        msoPlaceholder = 14,
        msoTextBox = 17,
        msoTable = 19,
        msoDiagram = 21,
        msoSmartArt = 24,
        msoGraphic = 28
    }
}
