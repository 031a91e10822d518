/*
 * Bookmark contract: ToggleBookmark and IsBookmarked take no argument, so they act on whatever the
 * implementer treats as current.
 */
namespace UlsGump
{
    public interface IBookmark
    {
        bool CanBookmark {
            get;
        }
        void ToggleBookmark();
        void ClearAllBookmarks();
        bool IsBookmarked {
            get;
        }
        void NextBookmark();
        void PrevBookmark();
    }
}
