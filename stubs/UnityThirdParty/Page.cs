// A stand-in for PagedRect's Page (UI.Pagination, a third-party Unity script no registry serves).
using UnityEngine;

namespace UI.Pagination
{
    public class Page : MonoBehaviour { }
}
