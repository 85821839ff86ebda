/*
 * Collects ribbon control ids as constant strings for the handlers to compare with. There are 24
 * ids in three families: ten AddFitBox variants, four SmartSelectShapes variants and ten
 * TransparentOverlay variants.
 */
namespace Pridania.Miriro.Ppt
{
    /// <summary>
    /// Ribbon control ids the handlers compare with; each equals the id in its handler's [HandlerId].
    /// </summary>
    internal static class Ids
    {
        /// <summary>
        /// Each value is its constant's name with a lowercase first letter, for example
        /// AddFitBoxTableWhole becomes "addFitBoxTableWhole".
        /// </summary>
        internal static class Id
        {
            /// <summary>
            /// The AddFitBox family runs from here to AddFitBoxTextEdit. Each suffix names the
            /// context it belongs to.
            /// </summary>
            public const string AddFitBox = "addFitBox";
            public const string AddFitBoxContextGraphic = "addFitBoxContextGraphic";
            public const string AddFitBoxContextGroup = "addFitBoxContextGroup";
            public const string AddFitBoxContextShape = "addFitBoxContextShape";
            public const string AddFitBoxContextShapeFreeform = "addFitBoxContextShapeFreeform";
            public const string AddFitBoxPicture = "addFitBoxPicture";
            public const string AddFitBoxTable = "addFitBoxTable";
            public const string AddFitBoxTableWhole = "addFitBoxTableWhole";
            public const string AddFitBoxText = "addFitBoxText";
            public const string AddFitBoxTextEdit = "addFitBoxTextEdit";
            /// <summary>
            /// The four SmartSelectShapes ids: the base id plus Border, Color and Size.
            /// </summary>
            public const string SmartSelectShapes = "smartSelectShapes";
            public const string SmartSelectShapesBorder = "smartSelectShapesBorder";
            public const string SmartSelectShapesColor = "smartSelectShapesColor";
            public const string SmartSelectShapesSize = "smartSelectShapesSize";
            /// <summary>
            /// The TransparentOverlay family repeats the same ten suffixes as AddFitBox, in the
            /// same order.
            /// </summary>
            public const string TransparentOverlay = "transparentOverlay";
            public const string TransparentOverlayContextGraphic = "transparentOverlayContextGraphic";
            public const string TransparentOverlayContextGroup = "transparentOverlayContextGroup";
            public const string TransparentOverlayContextShape = "transparentOverlayContextShape";
            public const string TransparentOverlayContextShapeFreeform = "transparentOverlayContextShapeFreeform";
            public const string TransparentOverlayPicture = "transparentOverlayPicture";
            public const string TransparentOverlayTable = "transparentOverlayTable";
            public const string TransparentOverlayTableWhole = "transparentOverlayTableWhole";
            public const string TransparentOverlayText = "transparentOverlayText";
            public const string TransparentOverlayTextEdit = "transparentOverlayTextEdit";
        }
    }
}
