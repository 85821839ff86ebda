using System;

namespace Pridania.Miriro.Common.Model.Library
{
    /// <summary>
    /// Which parts of a library are loaded; <see cref="All"/> loads every part whatever else is set.
    /// </summary>
    [Flags]
    public enum LibraryLoaderOptions
    {
        All = 0,
        SmartStickers = 1,
        QuickStyles = 2,
        SlideLibrary = 4,
        TableDesigns = 8,
        TableLayouts = 16,
        LoadRibbons = 32,
        LoadTaskPanes = 64,
        ReverseDetectionForPowerPoint = 128
    }
}
