/*
 * Builds one paged-rect page per activity config row at Start, fills that page's ActivityData
 * child with the row and a back reference, and handles its clicks: type 1 opens a web view on the
 * link, type 2 opens a UI named by the link.
 */
using UnityEngine;
using UI.Pagination;
using UnityEngine.UI;
using Game;
using Game.UI;

public class ActivityInit : View
{

	private GameObject webObj;

	// Use this for initialization
	void Start()
	{
		int count = TableMgr.singleton._ActivityConfigTable.itemCount;

		PagedRect pageRect = this.GetComponent<PagedRect>();
		// Rows are fetched by IDs 1 through itemCount, so a table whose IDs are not exactly 1 to
		// itemCount is not read in full.
		for (int i = 1; i <= count; i++)
		{
			ActivityConfig activity = TableMgr.singleton._ActivityConfigTable.GetItemByID(i);
			Page page = pageRect.AddPageUsingTemplate();
			Transform child = page.transform.FindChild("Image");

			ActivityData data = child.GetComponent<ActivityData>();
			data.id = activity.id;
			data.image = activity.image;
			data.type = activity.type;
			data.link = activity.link;
			data.parent = this;
		}

	}

	public void OnClick(int type, string link)
	{
		// webObj is only ever set, never cleared, in this class, so only the first type-1 click
		// creates a web view.
		if (type == 1 && webObj == null)
		{
			GameObject source = Resources.Load<GameObject>("Uniweb/UniWebView/Prefab/UniWebViewObject");
			GameObject obj = GameObject.Instantiate(source) as GameObject;
			obj.GetComponent<UniWebView>().Load(link);
			webObj = obj;
		}

		if (type == 2)
		{
			// Two UI names take their own open paths; any other name uses the plain synchronous
			// Open.
			if (link == "MeiyanzhuboUI")
			{
				CSingleton<MeiyanzhuboModel>.Instance.Open();
			}
			else if (link == "RuleUI")
			{
				Singleton<UIMgr>.singleton.OpenAsync(link);
			}
			else
			{
				Singleton<UIMgr>.singleton.Open(link);
			}
		}
	}
}
