/*
 * Serves bitmap images stored as resources in this assembly through one shared ResourceManager.
 * All resource names, both the manager's base name and each image key, come at run time from
 * StringLookup.GetString, called with a fixed integer. GetResourceManager builds the manager on
 * first use and caches it. Each GetBitmapNN getter goes through it and passes the shared
 * resourceCulture, so a culture set with SetResourceCulture applies to each later lookup.
 * GetObject's result is cast to System.Drawing.Bitmap. Callers get a bitmap, null when the key has
 * no entry, or an exception when the stored object is another type or the resources cannot be
 * found. No call order is needed, because every getter starts the manager itself.
 */
using System.Text;
using System.Reflection;

/// <summary>
/// With Just My Code on, the debugger treats these members as non-user code and steps over them.
/// </summary>
[ System.Diagnostics.DebuggerNonUserCodeAttribute()]
[ System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
internal sealed class ImageResources {
    
    /// <summary>
    /// Stays null until the first GetResourceManager call and is never reset afterwards, so one
    /// manager serves the process from then on.
    /// </summary>
    private static System.Resources.ResourceManager resourceManager;
    
    /// <summary>
    /// Starts as null. A null culture makes ResourceManager.GetObject use the current thread's
    /// CurrentUICulture. The field is static, so a value set from any thread changes the lookups
    /// made on all threads.
    /// </summary>
    private static System.Globalization.CultureInfo resourceCulture;
    
    /// <summary>
    /// Every member is static, so an instance gives access to nothing. The internal modifier only
    /// limits construction to this assembly.
    /// </summary>
    internal ImageResources() {
    }

    /// <summary>
    /// Returns the cached manager, creating it when the field is still null. The manager reads
    /// resources from typeof(ImageResources).Assembly, so the images must be stored in the same
    /// assembly as this class under the base name StringLookup supplies.
    /// </summary>
    internal static System.Resources.ResourceManager GetResourceManager() {
        // StringLookup.GetString for the base name runs only on the call that finds the field
        // null. Later calls skip it and return the stored manager.
        if ((resourceManager == null)) {
            // The ResourceManager constructor does not open any resource data. A base name that
            // matches nothing therefore passes here, and the failure surfaces later as a
            // MissingManifestResourceException from the first GetObject call in a getter.
            resourceManager = new System.Resources.ResourceManager(StringLookup.GetString(-21775766), typeof(ImageResources).Assembly);
        }
        return resourceManager;
    }
    
    /// <summary>
    /// Returns exactly what was last stored, which is null until SetResourceCulture is called with
    /// a culture.
    /// </summary>
    internal static System.Globalization.CultureInfo GetResourceCulture() {
        return resourceCulture;
    }
    
    /// <summary>
    /// Stores the value without checks, and null brings back the CurrentUICulture default. Only
    /// lookups made after this call see the new culture; bitmaps already returned stay as they are.
    /// When a specific culture has no entry for a key, ResourceManager falls back to the neutral
    /// culture and then to the invariant resources.
    /// </summary>
    internal static void SetResourceCulture(System.Globalization.CultureInfo culture) {
        resourceCulture = culture;
    }
    
    /// <summary>
    /// Each call runs StringLookup.GetString for the key and a fresh GetObject lookup. Nothing in
    /// this class stores the returned bitmap, so repeated calls always go back to the manager.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap01() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775771), resourceCulture)));
    }
    
    /// <summary>
    /// Like every getter, it passes resourceCulture as it is at the moment of the call. With
    /// SetResourceCulture called in between, two calls to the same getter can return images from
    /// different cultures.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap02() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775796), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap03() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775785), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap04() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775691), resourceCulture)));
    }
    
    /// <summary>
    /// GetObject returns null when the resource set exists but has no entry for the key. Casting
    /// null to Bitmap succeeds, so this getter then returns null instead of throwing, and callers
    /// must check for it.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap05() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775721), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap06() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775630), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap07() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775650), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap08() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775577), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap09() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775612), resourceCulture)));
    }
    
    /// <summary>
    /// The cast is a direct cast, not as. A resource under this key holding anything other than a
    /// Bitmap, such as a string or an Icon, raises InvalidCastException here instead of returning
    /// null.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap10() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775507), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap11() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775542), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap12() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775533), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap13() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775429), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap14() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775481), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap15() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775386), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap16() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775399), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap17() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775323), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap18() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775358), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap19() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775252), resourceCulture)));
    }
    
    /// <summary>
    /// Nothing in this class keeps or disposes the returned bitmap. Whoever calls the getter
    /// decides how long the image lives and when it is disposed.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap20() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775286), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap21() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775276), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap22() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775182), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap23() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775204), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap24() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775128), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap25() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775118), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap26() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775163), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap27() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775044), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap28() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775084), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap29() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21775030), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap30() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774943), resourceCulture)));
    }
    
    /// <summary>
    /// The only thing tying this method to its image is the integer argument. Changing that number,
    /// or renaming the stored resource, changes or breaks the result with no compile-time error.
    /// The mismatch shows only when the getter runs.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap31() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774948), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap32() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774904), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap33() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774802), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap34() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774843), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap35() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774725), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap36() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774766), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap37() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774669), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap38() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774699), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap39() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774643), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap40() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774554), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap41() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774568), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap42() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774468), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap43() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774511), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap44() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774451), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap45() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774342), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap46() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21774383), resourceCulture)));
    }
    
    /// <summary>
    /// The integer arguments are not in ascending order from one getter to the next. Each one goes
    /// to StringLookup.GetString unchanged, so only the value itself selects the key.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap47() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778423), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap48() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778332), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap49() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778352), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap50() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778295), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap51() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778205), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap52() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778237), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap53() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778140), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap54() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778172), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap55() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778075), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap56() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778059), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap57() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778106), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap58() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778001), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap59() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778039), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap60() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21778020), resourceCulture)));
    }
    
    /// <summary>
    /// The first call to any getter creates the shared ResourceManager through GetResourceManager.
    /// Calling this one first needs no earlier set-up.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap61() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777952), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap62() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777935), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap63() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777977), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap64() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777965), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap65() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777874), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap66() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777917), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap67() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777799), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap68() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777839), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap69() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777782), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap70() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777682), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap71() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777725), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap72() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777712), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap73() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777655), resourceCulture)));
    }
    
    /// <summary>
    /// If SetResourceCulture was given a culture with no satellite resources, the manager's
    /// fallback still returns the neutral image. The culture setting therefore changes which image
    /// comes back only where a culture-specific entry exists.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap74() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777565), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap75() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777576), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap76() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777474), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap77() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777516), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap78() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777461), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap79() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777372), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap80() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777378), resourceCulture)));
    }
    
    internal static System.Drawing.Bitmap GetBitmap81() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777293), resourceCulture)));
    }
    
    /// <summary>
    /// Same pattern as the getters above: key from StringLookup.GetString, lookup through the
    /// shared manager with resourceCulture, then a cast to Bitmap. Its result may likewise be null
    /// for a missing key, and it may throw for a non-bitmap entry or a missing resource set.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap82() {
        return ((System.Drawing.Bitmap)(GetResourceManager().GetObject(StringLookup.GetString(-21777239), resourceCulture)));
    }
}
