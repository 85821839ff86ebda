/*
 * Builds pack URIs for the PNG images in the Pridania.Miriro.Common assembly. Each URI joins one
 * shared folder prefix with an image file name.
 */
namespace Pridania.Miriro.Common.UI
{
    /// <summary>
    /// Pack URIs of the images of the commands and dialogs.
    /// </summary>
    public static class PridaniaUiImageUtlConstants
    {
        private const string ImageFolder = "pack://application:,,,/Pridania.Miriro.Common;component/src/UI/Images/";

        /// <summary>
        /// These are consts, so each concatenation is folded at compile time and copied into any
        /// assembly that uses it. Those assemblies must be rebuilt when the prefix changes.
        /// </summary>
        public const string ApplyStyle = ImageFolder + "ApplyStyle.png";
        public const string Clone = ImageFolder + "Clone.png";
        public const string CreateDesign = ImageFolder + "CreateDesign.png";
        public const string Delete = ImageFolder + "Delete.png";
        public const string DeleteSign = ImageFolder + "DeleteSign.png";
        public const string EditGreen = ImageFolder + "EditGreen.png";
        public const string EditOrange = ImageFolder + "EditOrange.png";
        public const string EditReadonly = ImageFolder + "EditReadonly.png";
        public const string FileExplorer = ImageFolder + "FileExplorer.png";
        public const string IndexRebuilding = ImageFolder + "IndexRebuilding.png";
        public const string ModifyDesign = ImageFolder + "ModifyDesign.png";
        public const string Presentation = ImageFolder + "Presentation.png";
        public const string Rename = ImageFolder + "Rename.png";
        public const string RenderByFilter = ImageFolder + "RenderByFilter.png";
        public const string RenderBySelection = ImageFolder + "RenderBySelection.png";
        public const string Sticker = ImageFolder + "Sticker.png";
    }
}
