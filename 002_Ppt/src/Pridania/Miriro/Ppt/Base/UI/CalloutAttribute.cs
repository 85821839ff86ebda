/*
 * Attribute, allowed once per class, that carries a callout's title, horizontal and vertical
 * padding, alignments, size mode and title mode.
 */
using System;

namespace Pridania.Miriro.Ppt.Base.UI
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CalloutAttribute : Attribute
    {
        /// <summary>
        /// Each argument is stored unchanged in the matching readonly field; no value is checked,
        /// so the padding values may be negative.
        /// </summary>
        public CalloutAttribute(string title, int paddingSpaceHorizontal, int paddingSpaceVertical, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, CalloutSizeMode autoSize, CalloutTitleMode titleMode)
        {
            this.Title = title;
            this.PaddingSpaceHorizontal = paddingSpaceHorizontal;
            this.PaddingSpaceVertical = paddingSpaceVertical;
            this.HorizontalAlignment = horizontalAlignment;
            this.VerticalAlignment = verticalAlignment;
            this.AutoSize = autoSize;
            this.TitleMode = titleMode;
        }

        public readonly string Title;
        public readonly int PaddingSpaceHorizontal;
        public readonly int PaddingSpaceVertical;
        public readonly HorizontalAlignment HorizontalAlignment;
        public readonly VerticalAlignment VerticalAlignment;
        /// <summary>
        /// Holds the autoSize argument under a different name.
        /// </summary>
        public readonly CalloutSizeMode AutoSize;
        public readonly CalloutTitleMode TitleMode;
    }
}
