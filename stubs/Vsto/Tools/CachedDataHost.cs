// Stand-in for the VSTO runtime: the cached data of a document customization, which add-ins don't have.
namespace Microsoft.Office.Tools
{
    public sealed class CachedDataHost
    {
        public bool IsCacheInitialized => false;

        public void FillCachedData(object owner)
        {
        }

        public void StartCaching(object owner, string memberName)
        {
        }

        public void StopCaching(object owner, string memberName)
        {
        }

        public bool IsCached(object owner, string memberName) => false;

        public bool NeedsFill(object owner, string memberName) => false;
    }
}
