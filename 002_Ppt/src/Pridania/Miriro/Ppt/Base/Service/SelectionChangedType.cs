/*
 * Distinguishes the two kinds of selection change: window selection and slide selection.
 */
namespace Pridania.Miriro.Ppt.Base.Service
{
    public enum SelectionChangedType
    {
        WindowSelection,
        SlideSelection
    }
}
