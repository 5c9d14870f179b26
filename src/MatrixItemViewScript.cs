/*
 * Manages one formation slot, numbered by Cell, that takes dragged hero items and shows its own
 * copy of the placed hero. The GeneralListItemViewer setter builds or removes that copy and
 * toggles the slot's collider and lock label. IsLock toggles the lock sprite, checkbox and
 * requirement text. doDrop and OnDrop2 send an item back while the slot is locked, and otherwise
 * hand it to ParentViewer. InMatrix places the hero, swapping out any hero already here. OnClick,
 * SetZhuInfo and AddZhuMatrix send embattle requests or show a per-slot percentage.
 */
using UnityEngine;

public class MatrixItemViewScript : DroppableItem
{
    public bool IsZhuMatrix;
    public GameObject mHightLight;
    // 战阵开启标记
    public UISprite spriteLock;
    public UILabel labelLock;

    // 玩法战阵
    public UILabel mCurProbLabel;
    // 添加武将经验
    public GameObject mBtnAdd;
    // 如果加了玩法战阵
    // 那么需要增加经验
    public int mNeedZhuMoney = 0;

    /// <summary>
    /// Must be set before GeneralListItemViewer or IsLock is assigned, because both read it.
    /// </summary>
    public MatrixViewScript ParentViewer { get; set; }

    /// <summary>
    /// 设置Matrix上显示武将的View
    /// </summary>
    private GeneralListItemViewScript generalListItemViewer;

    /// <summary>
    /// Null removes the shown copy and re-enables the slot's collider. A hero builds the copy once
    /// from its hero-type prefab; later sets reuse the copy and recentre it, then give it the
    /// Response and this slot's Cell.
    /// </summary>
    public GeneralListItemViewScript GeneralListItemViewer
    {
        get { return generalListItemViewer; }
        set
        {
            if (value == null)
            {
                if (generalListItemViewer != null)
                {
                    gameObject.GetComponentInChildren<BoxCollider>().enabled = true;
                    Utils.SetActive(generalListItemViewer.gameObject, false);
                    Destroy(generalListItemViewer.gameObject);
                    generalListItemViewer = null;
                }
            }
            else
            {
                if (generalListItemViewer == null)
                {
                    generalListItemViewer = Utils.getInst(gameObject, (GameObject)(com.think.data.prefab.PrefabComponentManager.instance.GetPrefabComponent(Param.GENERAL_LIST_ITEM_PREFAB + value.Response.General_type))).GetComponent<GeneralListItemViewScript>();
                    gameObject.GetComponentInChildren<BoxCollider>().enabled = false;
                }
                else
                {
                    generalListItemViewer.transform.localPosition = Vector3.zero;
                }
                generalListItemViewer.EventReceiver = ParentViewer.gameObject;
                generalListItemViewer.gameObject.GetComponent<UICheckbox>().radioButtonRoot = ParentViewer.gameObject.transform;
                generalListItemViewer.Response = value.Response;
                generalListItemViewer.Response.Cell = Cell;
                generalListItemViewer.IsInBuZhenScene = true;

                //界面变化的时候，需要给一个武将详情的事件的响应
                generalListItemViewer.EventReceiver = this.ParentViewer.gameObject;
                generalListItemViewer.FunctionName = "OnActivateGeneral";
            }
            // The lock label shows only while the slot is empty.
            Utils.SetActive(labelLock.gameObject, value == null);
        }
    }

    public GameObject EventReceiver { get; set; }

    public string FunctionName { get; set; }

    /// <summary>
    /// Slot number. The drop rules treat cells 0 to 8 and 9 to 11 differently, and InMatrix writes
    /// 255 for a displaced hero.
    /// </summary>
    public byte Cell { get; set; }

	/// <summary>
	/// Seconds the slot ignores clicks after OnClick sends its request.
	/// </summary>
	public float lockTime = 3.0f;
    private bool isLock;
    public bool IsLock
    {
        get { return isLock; }
        set
        {
            isLock = value;
            Utils.SetActive(spriteLock.gameObject, isLock);
            // While the slot is locked its checkbox is off. The label shows
            // ParentViewer.NextRequire only on the slot whose Cell equals NextSite, and empty text
            // on the others.
            gameObject.GetComponentInChildren<UICheckbox>().enabled = !isLock;
            if (isLock)
            {
                Utils.SetActive(labelLock.gameObject, generalListItemViewer == null);
                labelLock.text = ParentViewer.NextSite == this.Cell ? ParentViewer.NextRequire : string.Empty;
            }
            else
            {
                Utils.SetActive(labelLock.gameObject, false);
            }
        }
    }

    void OnActivateMaxtrix(bool isChecked)
    {
        if (isChecked && !isLock && EventReceiver != null)
        {
            EventReceiver.SendMessage(this.FunctionName, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    protected override void doDrop(DraggableItem dragItem)
    {
        // Only the first slot in ParentViewer.matrix that has a FunctionNotify is notified.
        if(ParentViewer != null) {
            foreach (MatrixItemViewScript mivs in ParentViewer.matrix) {
                FunctionNotify fn = mivs.GetComponent<FunctionNotify>();
                if(fn != null) {
                    fn.CallbackNotify();
                    break;
                }
            }
        }

        GeneralListItemViewScript givs = dragItem.GetComponent<GeneralListItemViewScript>();
        if (givs != null)
        {
            if (isLock)
            {
                givs.Back();
            }
            else
            {
                // A hero from cells 0-8 may not move to cells 9-11 while GetMatrixPlayers() is at
                // most 1. For example, the only hero, in cell 4, dropped on cell 10 is sent back
                // and a tip is shown.
                if (givs.Response.Cell >= 0 && givs.Response.Cell < 9 && MatrixViewScript.Instance.GetMatrixPlayers() <= 1 && (Cell >= 9 && Cell < 12))
                {
                    givs.Back();
                    MatrixViewScript.Instance.appendTip("最后一个武将不能助阵",0);
                    this.BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
                    return;
                }
                //判断卡牌是否来自列表，还是战阵
                if (givs.Response.Cell >= 0 && givs.Response.Cell < 12)
                {
                    // A Cell of 0-11 on the dragged hero means it comes from another slot.
                    ParentViewer.PutGeneralFromMatrixToMatrix(givs, this);
                }
                else
                {
                    // A hero from the list is placed only if this slot is empty; otherwise nothing
                    // moves.
                    if (generalListItemViewer == null)
                    {
                        ParentViewer.PutGeneralFromListToMatrix(givs, this);
                    }
                }
            }
            this.BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Same as doDrop, without the FunctionNotify step and without the last-hero rule.
    /// </summary>
    public void OnDrop2(GameObject go)
    {
        GeneralListItemViewScript givs = go.GetComponent<GeneralListItemViewScript>();
        if (givs != null)
        {
            if (isLock)
            {
                givs.Back();
            }
            else if (givs.Response.Cell >= 0 && givs.Response.Cell < 12)
            {
                ParentViewer.PutGeneralFromMatrixToMatrix(givs, this);
            }
            else if (generalListItemViewer == null)
            {
                ParentViewer.PutGeneralFromListToMatrix(givs, this);
            }
            this.BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnClick()
    {
        if (isLock)
        {
			// The collider stays off until EnableClick runs lockTime seconds later, so repeated
			// clicks send no extra requests meanwhile.
			gameObject.collider.enabled = false;
            RequestFactory.GetPlayerEmbattleRequest(0, Cell, 4);
			Invoke("EnableClick", lockTime);
        }
    }

    /// <summary>
    /// 把武将装上阵法
    /// </summary>
    /// <param name="givs">武将page在武将列表中的展示项 </param>
    /// <param name="isSetMatrix">一些reset操作不用设置阵法信息，用一个标志控制 </param>
    public void InMatrix(GeneralListItemViewScript givs, bool isSetMatrix)
    {
        IsLock = false;
        // Taken before the setter below writes this slot's cell into the shared Response.
        bool fromMatrix = givs.Response.Cell >= 0 && givs.Response.Cell < 9;
        if (fromMatrix)
        {
            // The source slot is told, through InitMatrixCell with its old cell, to reset.
            ParentViewer.SendMessage("InitMatrixCell", givs.Response.Cell, SendMessageOptions.DontRequireReceiver);
        }
        // 如果矩阵原来没有武将
        if (generalListItemViewer == null)
        {
            // Empty slot: the copy is built from givs. A source from a slot is then destroyed; a
            // list item is sent back and hidden.
            GeneralListItemViewer = givs;

            if (fromMatrix)
            {
                Destroy(givs.gameObject);
            }
            else
            {
                givs.Back();
                Utils.SetActive(givs.gameObject, false);
            }
        }
        else
        {
            // Occupied slot: the existing copy is reused for the incoming hero, and givs takes
            // over the previous hero's Response with Cell 255, which is also written to
            // GeneralManager.
            com.think.messages.GeneralResponse tmp = generalListItemViewer.Response;

            GeneralListItemViewer = givs;
            givs.Response = tmp;
            givs.Response.Cell = 255;
            com.think.data.cache.general.GeneralManager.instance.updateGeneralCell(givs.Response.General_id, givs.Response.Cell);
        }

        if (isSetMatrix)
        {
            // Sends a request with mode 1 for whichever hero the slot now shows.
            RequestFactory.GetPlayerEmbattleRequest(generalListItemViewer.Response.General_id, generalListItemViewer.Response.Cell, 1);
        }

        // The slot's own collider is off after every placement.
        gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// 设置玩法战阵的信息包括: 
    /// 当前战阵胜率, 每加钱一个月亮, 加钱数, 加钱按钮的显示
    /// </summary>
    /// <param name="curProb">当前战阵胜率</param>
    /// <param name="nextProb">下级战阵胜率</param>
    /// <param name="needMoney">提升该位置只处的月亮的 需要的金额</param>
    public void SetZhuInfo(int curProb, int nextProb, int needMoney)
    {
        // When locked, the label reads "点击解锁", the button is hidden and needMoney is not stored.
        if (IsLock)
        {
            mCurProbLabel.text = "点击解锁";
            if (mBtnAdd)
            {
                mBtnAdd.SetActive(false);
            }
            return;
        }
        if (mCurProbLabel)
        {
            mCurProbLabel.text = curProb.ToString() + "%";
        }
        mNeedZhuMoney = needMoney;
        
        // At 100 or more the button is hidden. For example, curProb 100 gives "100%" with no
        // button, while 40 gives "40%" with the button shown.
        if (curProb >= 100)
        {
            if (mBtnAdd != null && mBtnAdd.activeSelf == true)
            {
                mBtnAdd.SetActive(false);
            }
            return;
        }
        if (mBtnAdd != null && mBtnAdd.activeSelf == false)
        {
            mBtnAdd.SetActive(true);
        }
    }

    /// <summary>
    /// 加钱以增加该位置武将的胜率
    /// </summary>
    void AddZhuMatrix()
    {
        // Sends the embattle request with mode 5 for this Cell.
        RequestFactory.GetPlayerEmbattleRequest(0, Cell, 5);
    }

	void EnableClick(){
		gameObject.collider.enabled = true;
	}
}
