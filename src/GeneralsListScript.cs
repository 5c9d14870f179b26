/*
 * Keeps a grid of hero list items in step with the general cache. Start registers the list with
 * GeneralManager, which then drives full rebuilds through UpdateItemList and single add, update or
 * remove events through UpdateItem. Inst builds each hero item from a prefab chosen by hero type
 * and routes its events to the parent viewer, and listItems records the items built. After a
 * rebuild, listItems is sorted and initList applies per-scene options: a bag item, a preselected
 * checkbox and disabled self-drag. Other methods find items by id to hide, show or swap them, pass
 * drops to the parent viewer and show a short speech bubble.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GeneralsListScript : ComponentViewer, com.think.data.cache.IUpdater, IDroppable
{
    public Transform transDrawPanel;
    private UIDraggablePanel dragPanel;
    public UIGrid grid;
	
	public GameObject talkRoot;
	public UILabel labelTalk;
	
	/// <summary>
	/// When nonzero, initList copies it into SceneId and Inst uses it instead of sceneId; zero
	/// leaves the inherited scene id in charge.
	/// </summary>
	public int __sceneId = 0;
	
    //列表项的选中事件触发
    public string functionName = "OnActivateGeneral";
    /// <summary>
    /// Message sent to the parent viewer's game object, with the removed hero's Response, when
    /// UpdateItem removes an item.
    /// </summary>
    public string functionNameDeleteGeneral = "OnDeleteGeneral";
    	
    /// <summary>
    /// Holds the items built by Inst and AddBag. Look-ups compare General_id or General_instance_id
    /// and skip items whose Response is null, such as the bag item.
    /// </summary>
    private List<GeneralListItemViewScript> listItems = new List<GeneralListItemViewScript>();

    void Awake()
    {
        if(transDrawPanel != null)
        {
            dragPanel = transDrawPanel.GetComponent<UIDraggablePanel>();
        }
    }

    //监听武将更新
    void Start()
    {
        // Registering lets GeneralManager call UpdateItem and UpdateItemList; OnDestroy undoes it.
        com.think.data.cache.general.GeneralManager.instance.regist(this);
    }

    void OnDestroy()
    {
        com.think.data.cache.general.GeneralManager.instance.unregist(this);
    }

    //清空列表
    void Clear()
    {
        // Passing true also collects inactive children, so items hidden by Hide and the bag item
        // are removed as well.
        GeneralListItemViewScript[] items = grid.GetComponentsInChildren<GeneralListItemViewScript>(true);
        if (items != null)
        {
            foreach (GeneralListItemViewScript item in items)
            {
                Utils.SetActive(item.gameObject, false);
                // Destroy takes effect at the end of the frame, so the item leaves the grid now.
                item.transform.parent = null;
                Destroy(item.gameObject);
            }
        }
        listItems.Clear();
    }
    //获得英雄列表长度
    public int GetGeneralSize()
    {
        return this.listItems.Count;
    }
    //隐藏武将
    public void Hide(com.think.messages.GeneralResponse general)
    {
        if (general != null)
        {
            Hide(general.General_id);
        }
    }
    /// <summary>
    /// Only the first item whose General_id matches is hidden; with no match nothing changes.
    /// Reposition lays the grid out again after the change.
    /// </summary>
    public void Hide(int generalId)
    {
        foreach (GeneralListItemViewScript item in listItems)
        {
            if (item.Response != null && item.Response.General_id == generalId)
            {
                Utils.SetActive(item.gameObject, false);
                grid.Reposition();
                break;
            }
        }
    }
    /// <summary>
    /// Same as Hide, but matched on General_instance_id instead of General_id.
    /// </summary>
    public void HideByInstanceId(int generalInstanceId)
    {
        foreach (GeneralListItemViewScript item in listItems) {
            if (item.Response != null && item.Response.General_instance_id == generalInstanceId)
            {
                Utils.SetActive(item.gameObject, false);
                grid.Reposition();
                break;
            }
        }
    }
    //显示已隐藏的武将
    public void Wake(com.think.messages.GeneralResponse general)
    {
        if (general != null)
        {
            Wake(general.General_id);
        }
    }
    /// <summary>
    /// Reverse of Hide: reactivates the first item with this General_id and lays the grid out
    /// again.
    /// </summary>
    public void Wake(int generalId)
    {
        foreach (GeneralListItemViewScript item in listItems)
        {
            if (item.Response != null && item.Response.General_id == generalId)
            {
                Utils.SetActive(item.gameObject, true);
                grid.Reposition();
                break;
            }
        }
    }

    public void WakeByInstanceId(int generalInstanceId)
    {
        foreach (GeneralListItemViewScript item in listItems)
        {
            if (item.Response != null && item.Response.General_instance_id == generalInstanceId)
            {
                Utils.SetActive(item.gameObject, true);
                grid.Reposition();
                break;
            }
        }
    }

    /// <summary>
    /// Returns the Response of the first item with this General_id, or null when none matches.
    /// </summary>
    public com.think.messages.GeneralResponse findGeneral(int generalId)
    {
        foreach (GeneralListItemViewScript item in listItems)
        {
            if (item.Response != null && item.Response.General_id == generalId)
            {
                return item.Response;
            }
        }
        return null;
    }

    public GeneralListItemViewScript findGeneralListItem(int generalId)
    {
        foreach (GeneralListItemViewScript item in listItems)
        {
            if (item.Response != null && item.Response.General_id == generalId)
            {
                return item;
            }
        }
        return null;
    }
    //更新英雄列表中武将的信息
    public void UpdateGeneral(com.think.messages.GeneralResponse general)
    {
        // general must not be null, because its id is read directly. The Response goes into the
        // first matching item only, and unlike UpdateItem the parent viewer is not told.
        foreach (GeneralListItemViewScript item in listItems)
        {
            if (item.Response != null && item.Response.General_id == general.General_id)
            {
                item.Response = general;
                grid.Reposition();
                break;
            }
        }
    }

    //替换武将
    public void Replace(com.think.messages.GeneralResponse old, com.think.messages.GeneralResponse replaced)
    {
        // Matched on old's id. The item keeps its view but now holds replaced, so later look-ups
        // find it under replaced's id.
        foreach (GeneralListItemViewScript item in listItems)
        {
            if (item.Response != null && item.Response.General_id == old.General_id)
            {
                item.Response = replaced;
                grid.Reposition();
                break;
            }
        }
    }

    /// <summary>
    /// 添加和删除武将的时候，这是更新列表的入口
    /// </summary>
    /// <param name="item">新的武将，只有一个</param>
    /// <param name="type">添加还是删除，一个</param>
    public void UpdateItem(com.think.data.cache.IUpdateItem item, com.think.data.cache.UpdateType type)
    {
        // The add path appends the new item at the end, without sorting it or running initList
        // again, so initList's per-scene settings are not re-applied.
        if (type == com.think.data.cache.UpdateType.add)
        {
            GeneralListItemViewScript gliv = Inst(item as com.think.data.cache.general.GeneralItem);
            listItems.Add(gliv);
            grid.Reposition();
        }
        else if (type == com.think.data.cache.UpdateType.update)
        {//遍历武将列表，找到与武将id想符的武将，然后更新武将属性
            if (item.GetUpdateItemType() == com.think.data.cache.UpdateItemType.general)
            {
                com.think.data.cache.general.GeneralItem gi = item as com.think.data.cache.general.GeneralItem;
                foreach (GeneralListItemViewScript g in listItems)
                {
                    if (g.Response != null && g.Response.General_id == gi.Response.General_id)
                    {
                        g.Response = gi.Response;
                        grid.Reposition();
                        if (this.ParentViewer != null)
                        {
                            // The parent receives the cache item gi, not just its Response.
                            this.ParentViewer.SendMessage("UpdateGeneral", gi, SendMessageOptions.DontRequireReceiver);
                        }
                        break;
                    }
                }
            }
        }
        else if (type == com.think.data.cache.UpdateType.remove)
        {
            com.think.data.cache.general.GeneralItem gi = item as com.think.data.cache.general.GeneralItem;
            foreach (GeneralListItemViewScript g in listItems)
            {
                if (g.Response != null && g.Response.General_id == gi.Response.General_id)
                {
                    Utils.SetActive(g.gameObject, false);
                    GameObject.Destroy(g.gameObject);
                    grid.Reposition();
                    // Removing inside the foreach works only because break follows straight after;
                    // enumerating a List after it has changed would throw.
                    listItems.Remove(g);
                    if (this.ParentViewer != null)
                    {
                        this.ParentViewer.gameObject.SendMessage(functionNameDeleteGeneral, gi.Response, SendMessageOptions.DontRequireReceiver);
                    }
                    break;
                }
            }
            // After a removal the first remaining hero becomes the one to preselect; with an empty
            // list, or the bag first, the stored id is left unchanged.
            if (listItems.Count > 0 && listItems[0].Response != null)
            {
                GameCache.upgradeGeneralId = listItems[0].Response.General_id;
            }
        }
    }

    /// <summary>
    /// 英雄列表的入口，update&release
    /// </summary>
    /// <param name="items"></param>
    public void UpdateItemList(System.Collections.Generic.List<com.think.data.cache.IUpdateItem> items)
    {        
        // Full rebuild. Clear runs first, so a null or empty list leaves the grid empty and skips
        // both initList and the parent notification; only general-type items become rows.
        Clear();
        if (items != null && items.Count > 0)
        {
            foreach (com.think.data.cache.IUpdateItem item in items)
            {
                if (item.GetUpdateItemType() == com.think.data.cache.UpdateItemType.general)
                {
                    GeneralListItemViewScript gliv = Inst(item as com.think.data.cache.general.GeneralItem);
                    listItems.Add(gliv);
                }
            }
            grid.Reposition();
            // Sorting after Reposition only reorders listItems. That order decides listItems[0],
            // which is used for preselection and for the id stored after a removal.
            listItems.Sort(SortByName);
			
            initList();

            if (this.ParentViewer != null)
            {
                this.ParentViewer.SendMessage("UpdateGeneralList", listItems, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// 排序的辅助接口
    /// </summary>
    /// <param name="a">比较对象1</param>
    /// <param name="b">比较对象2</param>
    /// <returns></returns>
    public static int SortByName(GeneralListItemViewScript a, GeneralListItemViewScript b)
    {
        // Component.name is the GameObject's name, so the order follows the names of the
        // instantiated item objects, not hero names.
        return System.String.Compare(a.name, b.name);
    }
    
    /// <summary>
    /// 当设置了场景id的时候，初始化列表的功能
    /// </summary>
    private void initList()
    { 
		if(__sceneId!=0){
			this.SceneId = __sceneId;
		}
		
        //如果是战旗场景，添加列表按钮
        if (sceneId == 60015)
        {
            // The bag is appended after the sort, so right after a rebuild it is last in
            // listItems.
            AddBag();
        }
        //选中列表中第一的武将
        if (sceneId != 0 && sceneId != 60036)
        {
            // Scenes 0 and 60036 skip preselection; in the other scenes getSelectionGeneral picks
            // the checkbox.
            UICheckbox c = getSelectionGeneral();
            c.isChecked = true;
        }

        if (sceneId == 60007
            || sceneId == 60015
            || sceneId == 60020
            || sceneId == 60025
            || sceneId == 60036
            || sceneId == 60037
            || sceneId == 60041
            || sceneId == 60118
			|| sceneId == 60204
			|| sceneId == 60602)
        {
            // This covers the bag item too; setDragDropable can change the flag later.
            foreach (GeneralListItemViewScript givs in this.listItems)
            {
                givs.SkipDragSelf = true;
            }
        }
    }

    /// <summary>
    /// 根据武将数量，构造列表
    /// </summary>
    /// <param name="general"></param>
    /// <returns></returns>
    private GeneralListItemViewScript Inst(com.think.data.cache.general.GeneralItem general)
    {
        // The prefab key is GENERAL_LIST_ITEM_PREFAB plus General_type, so each hero type can have
        // its own prefab. The instance is created under the grid.
        GameObject generalListItem = Utils.getInst(grid.gameObject, (GameObject)(com.think.data.prefab.PrefabComponentManager.instance.GetPrefabComponent(Param.GENERAL_LIST_ITEM_PREFAB + general.Response.General_type)));
        GeneralListItemViewScript listItem = generalListItem.GetComponentInChildren<GeneralListItemViewScript>();
        listItem.generalList = this;
		
		// Without a parent viewer, EventReceiver keeps the prefab's value.
		if(ParentViewer != null)
            listItem.EventReceiver = this.ParentViewer.gameObject;
		
        listItem.FunctionName = this.functionName;
        listItem.Response = general.Response;
        // A nonzero __sceneId wins as in initList, which copies it only after all items are built.
        int scene = __sceneId != 0 ? __sceneId : sceneId;
        // IsActivateLv is true only for scenes 60037, 60118, 60036 and 60020, and ShowSpecialty is
        // turned off only in scene 60005.
        listItem.IsActivateLv = (scene == 60037 ||
        	scene == 60118
			|| scene == 60036
			|| scene == 60020);
        listItem.ShowSpecialty = !(scene == 60005);
		
        UICheckbox c = generalListItem.GetComponentInChildren<UICheckbox>();
        // The checkbox reports to the item's own object. radioButtonRoot sets the transform whose
        // checkboxes form one radio group, so checking this item unchecks the others under it.
        c.eventReceiver = generalListItem;
        if (this.ParentViewer != null)
        {
            c.radioButtonRoot = this.ParentViewer.transform;
        }
        else
        {
            c.radioButtonRoot = this.transform;
        }

        return listItem;
    }

    /// <summary>
    /// 获得选中的武将
    /// </summary>
    /// <returns></returns>
    private UICheckbox getSelectionGeneral()
    {
        // With no stored id, the first item of the sorted listItems is picked. Otherwise the
        // matching item is picked and the id is reset to 0, so it applies once. For example, if id
        // 12 is present, its checkbox is returned and the id becomes 0; if it is absent,
        // getFirstGeneral runs and the id stays 12.
        if (GameCache.upgradeGeneralId == 0)
        {
            return listItems[0].GetComponent<UICheckbox>();
        }
        else
        {
            foreach (GeneralListItemViewScript glvScript in listItems)
            {
                if (glvScript.Response != null && glvScript.Response.General_id == GameCache.upgradeGeneralId)
                {
                    GameCache.upgradeGeneralId = 0;
                    return glvScript.GetComponent<UICheckbox>();
                }
            }
            return getFirstGeneral();
        }
    }

    /// <summary>
    /// 获得列表中选中的第一个武将
    /// </summary>
    /// <returns></returns>
    private UICheckbox getFirstGeneral()
    {
        Transform grid = this.grid.transform;
        List<Transform> gridChilds = new List<Transform>();
        // Reads the grid's children directly, so inactive items and the bag item also take part,
        // ordered by UIGrid.SortByName.
        for (int i = 0, imax = grid.childCount; i < imax; ++i)
        {
            gridChilds.Add(grid.GetChild(i));
        }
        gridChilds.Sort(UIGrid.SortByName);
        UICheckbox c = gridChilds[0].GetComponent<UICheckbox>();
        // An eventReceiver is filled in only when missing, and then points at the child's own
        // object.
        if (c.eventReceiver == null)
        {
            c.eventReceiver = gridChilds[0].gameObject;
        }
        return c;
    }
    
    //战斗旗不可缺少的组件的初始化
    private void AddBag()
    {
        // The bag item uses the bare prefix prefab and a null Response, which the look-ups over
        // listItems skip.
        GameObject generalListItem = Utils.getInst(grid.gameObject, (GameObject)(com.think.data.prefab.PrefabComponentManager.instance.GetPrefabComponent(Param.GENERAL_LIST_ITEM_PREFAB)));
        GeneralListItemViewScript listItem = generalListItem.GetComponentInChildren<GeneralListItemViewScript>();
        listItem.IsBag = true;
        if (this.ParentViewer != null)
            listItem.EventReceiver = this.ParentViewer.gameObject;
        // Activating the bag sends OnActivatePackage instead of functionName. Its checkbox starts
        // unchecked and gets a radio root only when a parent viewer exists.
        listItem.FunctionName = "OnActivatePackage";
        listItem.Response = null;
        listItems.Add(listItem);

        UICheckbox c = generalListItem.GetComponentInChildren<UICheckbox>();
        if (c != null)
        {
            c.eventReceiver = generalListItem;
            if (this.ParentViewer != null)
            {
                c.radioButtonRoot = this.ParentViewer.transform;
            }
            c.isChecked = false;
        }
        grid.Reposition();
    }

    //设置不同场景是否可以拖动武将
    public void setDragDropable(bool enable) {
        // Applies to every item in listItems, including hidden items and the bag; true clears
        // SkipDragSelf and false sets it.
        foreach (GeneralListItemViewScript item in listItems) {
            item.SkipDragSelf = !enable;
        }
    }

	/// <summary>
	/// 拖动武将，当到武将列表附近的时候，由拖动物体调用
	/// 此时SendMessage到自己的所有子物体上，然后使得主View调用武将上阵功能
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
    public void OnDrop(GameObject go)
    {
		// Only a dropped object carrying GeneralListItemViewScript is passed on, as
		// SetGeneralToList, to the parent viewer.
		GeneralListItemViewScript item = go.GetComponent<GeneralListItemViewScript>();
		
		if(item!=null&&ParentViewer!=null)
			ParentViewer.SendMessage("SetGeneralToList",item,SendMessageOptions.DontRequireReceiver);

        // CheckParent goes to this object and all of its children, whether or not the drop was
        // passed on.
        this.BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
    }

    //拖动结束
    void OnEndMove()
    {
        Utils.SetActive(grid.gameObject, true);
    }
	
	/// <summary>
	/// 武将说话
	/// </summary>
	/// <param name='generalId'>
	/// General identifier.
	/// </param>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void talk(int generalId,string message){
		GeneralListItemViewScript generalListItemViewer = this.findGeneralListItem(generalId);
		if(generalListItemViewer != null){
			Utils.SetActive(talkRoot,true);
			// Parenting under the item with local z -10 places the bubble at the item. Moving it
			// back under this list keeps that world position, so the bubble no longer follows the
			// item.
			talkRoot.transform.parent = generalListItemViewer.gameObject.transform;
			talkRoot.transform.localPosition = new Vector3(0f,0f,-10f);
			
			labelTalk.text = message;
			
			talkRoot.transform.parent = this.transform;
			
			// x and y start at 0.01 while z keeps its value, and the tween grows the bubble to
			// Vector3.one in 0.3 s; HideTalk runs 1.5 s later.
			Vector3 vs = talkRoot.transform.localScale;
			vs.x = 0.01f;
			vs.y = 0.01f;
			talkRoot.transform.localScale = vs;
			TweenScale ts = talkRoot.AddComponent<TweenScale>();
			ts.from=vs;
			ts.to  =Vector3.one;
			ts.duration = 0.3f;
			ts.method = UITweener.Method.EaseInOut;
				
			this.Invoke("HideTalk", 1.5f);
		}
	}

	private void HideTalk(){
		// The tween is removed at once, so the next talk adds a fresh one that starts from the
		// small scale.
		TweenScale ts = talkRoot.GetComponent<TweenScale>();
		GameObject.DestroyImmediate(ts);
		Utils.SetActive(talkRoot,false);
	}
}
