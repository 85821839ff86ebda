/// <summary>
/// Serves bitmaps from an embedded resource set through static accessors. All accessors share one
/// ResourceManager, created lazily, and one optional culture. Each GetBitmap method looks up a
/// fixed resource name with that culture and casts the result to Bitmap.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal sealed class ImageResources {
    
    /// <summary>
    /// Created on the first GetResourceManager call and reused by every later lookup.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;
    
    /// <summary>
    /// Null unless SetResourceCulture is called; ResourceManager then uses the current UI culture
    /// for lookups.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    /// <summary>
    /// The instance constructor sets nothing, because all the state and accessors are static.
    /// </summary>
    internal ImageResources() {
    }
    
    internal static global::System.Resources.ResourceManager GetResourceManager() {
        // Creation takes no lock, so threads that race may each build a manager; each manager
        // reads the same base name from the same assembly, and the last assignment is the one
        // kept.
        if (object.ReferenceEquals(resourceMan, null)) {
            // The base name must match an embedded resources file in this assembly; if it does
            // not, lookups throw MissingManifestResourceException.
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Pridania.Miriro.Xls.Base.UI.Resources", typeof(ImageResources).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }
    
    /// <summary>
    /// Returns null unless a culture was set earlier.
    /// </summary>
    internal static global::System.Globalization.CultureInfo GetResourceCulture() {
        return resourceCulture;
    }

    /// <summary>
    /// The new culture applies to every later GetBitmap call, because they all pass this field.
    /// </summary>
    internal static void SetResourceCulture(global::System.Globalization.CultureInfo value) {
        resourceCulture = value;
    }

    /// <summary>
    /// A name missing from the resources gives null, and casting null to Bitmap also gives null; an
    /// entry that is not a bitmap throws InvalidCastException.
    /// </summary>
    internal static global::System.Drawing.Bitmap GetBitmap1() {
        object obj = GetResourceManager().GetObject("ts_btn_WT_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
    
    internal static global::System.Drawing.Bitmap GetBitmap2() {
        object obj = GetResourceManager().GetObject("ts_btn_WI_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    internal static global::System.Drawing.Bitmap GetBitmap3() {
        object obj = GetResourceManager().GetObject("ts_btn_YT_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
    
    internal static global::System.Drawing.Bitmap GetBitmap4() {
        object obj = GetResourceManager().GetObject("ts_btn_YI_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    internal static global::System.Drawing.Bitmap GetBitmap5() {
        object obj = GetResourceManager().GetObject("ts_btn_BT_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
    
    internal static global::System.Drawing.Bitmap GetBitmap6() {
        object obj = GetResourceManager().GetObject("ts_btn_BI_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    internal static global::System.Drawing.Bitmap GetBitmap7() {
        object obj = GetResourceManager().GetObject("ts_btn_GT_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
    
    internal static global::System.Drawing.Bitmap GetBitmap8() {
        object obj = GetResourceManager().GetObject("ts_btn_GI_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
    
    internal static global::System.Drawing.Bitmap GetBitmap9() {
        object obj = GetResourceManager().GetObject("ts_btn_RT_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
    
    internal static global::System.Drawing.Bitmap GetBitmap10() {
        object obj = GetResourceManager().GetObject("ts_btn_RI_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
    
    internal static global::System.Drawing.Bitmap GetBitmap11() {
        object obj = GetResourceManager().GetObject("ts_btn_OT_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
    
    internal static global::System.Drawing.Bitmap GetBitmap12() {
        object obj = GetResourceManager().GetObject("ts_btn_OI_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
    
    internal static global::System.Drawing.Bitmap GetBitmap13() {
        object obj = GetResourceManager().GetObject("ts_btn_PT_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
    
    internal static global::System.Drawing.Bitmap GetBitmap14() {
        object obj = GetResourceManager().GetObject("ts_btn_PI_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
    
    internal static global::System.Drawing.Bitmap GetBitmap15() {
        object obj = GetResourceManager().GetObject("ts_btn_TT_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
    
    internal static global::System.Drawing.Bitmap GetBitmap16() {
        object obj = GetResourceManager().GetObject("ts_btn_TI_Normal", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>
    /// Unlike the accessors above, these last two read entries named after the method itself.
    /// </summary>
    internal static global::System.Drawing.Bitmap GetBitmap17() {
        object obj = GetResourceManager().GetObject("Bitmap17", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    internal static global::System.Drawing.Bitmap GetBitmap18() {
        object obj = GetResourceManager().GetObject("Bitmap18", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
}
