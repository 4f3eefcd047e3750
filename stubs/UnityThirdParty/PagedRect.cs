// A stand-in for PagedRect (UI.Pagination, a third-party Unity script no registry serves): pages are child objects, nothing scrolls.
// A page is named Page1, Page2, ..., a name a typed line can give.
using System.Collections.Generic;
using UnityEngine;

namespace UI.Pagination
{
    public class PagedRect : MonoBehaviour
    {
        readonly List<Page> mPages = new List<Page>();

        public Page AddPageUsingTemplate()
        {
            GameObject go = new GameObject("Page" + (mPages.Count + 1)) { isPlaceholder = gameObject.isPlaceholder };
            go.transform.SetParent(transform, false);
            Page page = go.AddComponent<Page>();
            mPages.Add(page);
            return page;
        }

        public void RemoveAllPages(bool destroyPageObjects)
        {
            foreach (Page page in mPages)
                if (destroyPageObjects) Destroy(page.gameObject);
                else page.gameObject.SetActive(false);
            mPages.Clear();
        }
    }
}
