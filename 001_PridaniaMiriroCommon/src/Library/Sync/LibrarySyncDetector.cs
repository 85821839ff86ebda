/*
 * Declares a class whose only member is an empty public constructor.
 */
namespace Pridania.Miriro.Common.Library.Sync
{
    public class LibrarySyncDetector
    {
        public LibrarySyncDetector()
        {
        }
    }
}
