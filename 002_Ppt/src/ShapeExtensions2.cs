/*
 * Resizes a tagged smart sticker horizontally and scales its height by the same factor. The stored
 * scale tag drives the calculation, and the shape is kept vertically centred.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;

using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;

static class ShapeExtensions2
{
    internal static void ResizeSmartSticker(this Shape @this, float dx, float dy, float scalex, float scaley)
    {
        #region define variables
        var scale = @this.Tags.TagValue(PridaniaPptElementTags.SmartStickerScale, 0f);
        // Calculated from the width before it changes, so this equals scale × (old width + scalex)
        // / old width. Example: width 100, scalex 20, scale 1 gives 1.2, so a height of 50 becomes
        // 60 and top moves up by 5.
        var newWidth = (@this.Width + scalex) / (@this.Width / scale);
        #endregion

        #region shape position/size offset
        @this.Left += dx;
        @this.Width += scalex;
        if (0 != scale)
        {
            // Top moves first because it needs the old height; setting Height before this line
            // would offset from the new height.
            @this.Top -= (@this.Height * newWidth / scale - @this.Height) / 2;
            @this.Height = @this.Height * newWidth / scale;
        }
        #endregion

        #region save scale in Tag for shape
        if (0 != scale)
            @this.Tags.Add(PridaniaPptElementTags.SmartStickerScale, Math.Round(newWidth, 2).ToString());
        #endregion
    }
}
