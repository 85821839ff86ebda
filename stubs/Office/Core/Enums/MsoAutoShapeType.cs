// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoAutoShapeType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoAutoShapeType
    {
        msoShapeMixed = -2,
        msoShapeRectangle = 1,
        msoShapeParallelogram = 2,
        msoShapeTrapezoid = 3,
        msoShapeRoundedRectangle = 5,
        msoShapeOctagon = 6,
        msoShapeIsoscelesTriangle = 7,
        msoShapeOval = 9,
        msoShapeHexagon = 10,
        msoShapeCube = 14,
        msoShapeBevel = 15,
        msoShapePlaque = 28,
        msoShapeRightArrow = 33,
        msoShapeLeftRightArrow = 37,
        msoShapeChevron = 52,
        msoShapeFlowchartProcess = 61,
        msoShapeFlowchartAlternateProcess = 62,
        msoShapeNotPrimitive = 138,
        msoShapePie = 142
    }
}
