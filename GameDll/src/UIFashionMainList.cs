/*
 * Builds a horizontal carousel of fashion cards, one per entry in FashionManager.m_FashionList,
 * and lets the player drag or click to bring a card to the centre slot. OnCreate clones a hidden
 * template card and its "fakelist_" child widgets once per fashion, and keeps each card with its
 * children in a BaseElement. Each frame OnUpdate reads pointer input (OnGui), advances any tween
 * (MoveObjs), then rescales, re-anchors and re-depths every card and its children from the card's
 * current x. Drags move cards directly, and releases or clicks call BeginMove, which sets per-card
 * start and offset arrays that MoveObjs tweens and then snaps. When a tween ends, the centred
 * index is published to FashionManager.m_FashionIndex and the detail panel is refreshed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class UIFashionMainList : IGameUI<UIFashionMainList>
{
    private const float t_m_d = 0.8f;
    private const float m_dragVNum = 1f;
    /// <summary>
    /// One entry per card, in the same order as m_listSprite; GetFakeElement finds a card's
    /// children here by matching the card's name.
    /// </summary>
    private List<UIFashionMainList.BaseElement> m_baseElement = new List<UIFashionMainList.BaseElement>();
    /// <summary>
    /// Screen x of the five carousel slots; index 2 is the centre slot. Cards whose offset from the
    /// centred card goes past either end are clamped onto slot 0 or slot 4, so several cards can
    /// share an edge slot.
    /// </summary>
    private float[] m_BasePosX = new float[]
    {
        548f,
        627f,
        835f,
        1043f,
        1122f
    };
    /// <summary>
    /// Index into m_BasePosX of the centre slot. OnGui also reads the slots at m_destXIdx - 1 and +
    /// 1, so it must stay between 1 and m_BasePosX.Length - 2.
    /// </summary>
    private int m_destXIdx = 2;
    private List<UIImage> m_listSprite = new List<UIImage>();
    /// <summary>
    /// Overwritten in OnCreate with the fashion count, which sizes m_b and m_c; it is not updated
    /// if that list changes later.
    /// </summary>
    private int m_Num = 5;
    /// <summary>
    /// Tween duration in seconds. BeginMove with noNeedAdim sets it to 0 so the next MoveObjs snaps
    /// the cards at once, and OnUpdate puts it back to 0.8 at the end of the same frame.
    /// </summary>
    private float m_d = 0.8f;
    /// <summary>
    /// Elapsed tween time, reset to 0 by BeginMove and compared against m_d in MoveObjs.
    /// </summary>
    private float m_t = 0f;
    /// <summary>
    /// Index of the card being moved to, or already at, the centre slot; set by BeginMove and
    /// OnImgClick.
    /// </summary>
    private int m_showImgIdx = -1;
    /// <summary>
    /// Last index published to FashionManager. Starting at -1 makes the first finished move, the
    /// snap from OnCreate, always publish.
    /// </summary>
    private int m_finalShowIdx = -1;
    /// <summary>
    /// True from BeginMove until MoveObjs snaps the cards to their targets. While set, OnGui
    /// ignores presses, drags and releases.
    /// </summary>
    private bool m_moveMark = false;
    internal bool m_moving = false;
    /// <summary>
    /// Drag direction flag: true means cards were last pushed left, or the target index is at or
    /// right of the centre slot. The release handler uses it to choose which neighbour slot to
    /// search for the card to centre.
    /// </summary>
    private bool m_isLeftOnDrag = false;
    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Pointer position on the previous frame of a drag; each drag frame compares against it and
    /// then replaces it with m_second.
    /// </summary>
    private Vector2 m_first;
    private Vector2 m_second;
    /// <summary>
    /// Pointer position at press. Releases and icon clicks within 5 px of it count as taps, not
    /// drags.
    /// </summary>
    private Vector2 m_mouseDownPos;
    private Vector2 m_mouseUpPos;
    /// <summary>
    /// Fixed y taken from the template card; GetY returns it for every x, so cards move only
    /// horizontally.
    /// </summary>
    private float m_BasePosy = 0f;
    /// <summary>
    /// Panel depth used as the base for every computed card and child depth.
    /// </summary>
    private float m_baseDepth = 0f;
    /// <summary>
    /// Decided once at press by IsValidArea and reused for the drag and release of the same
    /// gesture.
    /// </summary>
    private bool m_isValidArea = true;
    /// <summary>
    /// Template card from the panel; OnCreate clones it per fashion, then hides it and sets this
    /// field to null.
    /// </summary>
    private UIImage m_sprite;
    private Vector3 m_basePos;
    /// <summary>
    /// Tween start x per card, filled by BeginMove from the card's current position.
    /// </summary>
    private float[] m_b;
    /// <summary>
    /// Tween displacement per card, so m_b[i] + m_c[i] is the slot x the card ends on.
    /// </summary>
    private float[] m_c;
    /// <summary>
    /// Creation order matters: children are cloned while m_sprite still exists, because
    /// SetOppositeDistance measures offsets from it, and only then are the templates hidden. The
    /// closing BeginMove(0, true) with m_d = 0 makes the first MoveObjs snap straight to the
    /// layout.
    /// </summary>
    protected override void OnCreate()
    {
        this.m_uiPanel = UIManager.CreatePanel("ui/ui_fashionmainlist.xml");
        this.m_uiPanel.m_bEventInRect = false;
        this.m_Num = FashionManager.m_FashionList.Count;
        this.m_b = new float[this.m_Num];
        this.m_c = new float[this.m_Num];
        List<UIObject> templateList = new List<UIObject>();
        // Any panel object whose name contains "fakelist_" is a template child that is cloned onto
        // every card.
        for (int i = 0; i < this.m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
        {
            if (this.m_uiPanel.m_ObjectCollection.m_ListObject[i].m_strName.Contains("fakelist_"))
            {
                templateList.Add(this.m_uiPanel.m_ObjectCollection.m_ListObject[i]);
            }
        }
        this.m_sprite = (this.m_uiPanel.GetObject("eimage", UIObject.UIObjectType.Image) as UIImage);
        this.m_baseDepth = this.m_uiPanel.m_fDepth;
        // Every card is placed at this y, read before the template is hidden and released.
        this.m_BasePosy = this.m_sprite.GetWorldPosition().y;
        for (int j = 0; j < this.m_Num; j++)
        {
            // The loop variable is copied per iteration because the icon click delegate below
            // captures it; capturing j directly would make every callback see the final loop
            // value.
            int tidx = j;
            NewFashionConfig.FashionBase baseData = NewFashionConfig.GetBaseData(FashionManager.m_FashionList[j].defineid);
            NewFashionConfig.FashionBase otherSexData = NewFashionConfig.GetOtherSexData(FashionManager.m_FashionList[j].defineid);
            // The clone takes the template's owner and depth, then copies its size, animation
            // fields and rect before CloneFrom and Initialize.
            UIImage cardImage = this.m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "test" + j, this.m_sprite.m_pOwner, this.m_sprite.m_fDepth) as UIImage;
            cardImage.m_fInitX = this.m_sprite.m_fInitX;
            cardImage.m_fInitY = this.m_sprite.m_fInitY;
            cardImage.m_fWidth = this.m_sprite.m_fWidth;
            cardImage.m_fHeight = this.m_sprite.m_fHeight;
            cardImage.m_fDepth = this.m_sprite.m_fDepth;
            cardImage.m_fAnimLength = this.m_sprite.m_fAnimLength;
            cardImage.m_fAnimAccel = this.m_sprite.m_fAnimAccel;
            cardImage.m_fAnimX = this.m_sprite.m_fAnimX;
            cardImage.m_fAnimY = this.m_sprite.m_fAnimY;
            cardImage.m_Rect.SetRect(this.m_sprite.m_Rect);
            cardImage.CloneFrom(this.m_sprite);
            cardImage.Initialize();
            // Picks the card frame image by the player's sex; ShowSexUI reloads the same two
            // frames when the displayed sex changes.
            if (RoleInfo.m_uSex == 0u)
            {
                cardImage.Load("sz_shizhuangkuangnv", false);
            }
            else
            {
                cardImage.Load("sz_shizhuangkuangnan", false);
            }
            // m_myId equals the card's index in m_listSprite and in the fashion list; OnGui
            // returns it as the index to centre.
            cardImage.m_myId = tidx;
            Vector2 vector = default(Vector2);
            // Cards start in slot order, and every card past the last slot is stacked on it; the
            // BeginMove at the end of OnCreate then rearranges them.
            vector.x = this.m_BasePosX[Mathf.Min(j, this.m_BasePosX.Length - 1)];
            vector.y = this.GetY(vector.x);
            cardImage.SetWorldPosition(vector.x, vector.y);
            this.m_listSprite.Add(cardImage);
            // Saves the card's original rect and size in m_UserData, like its children, so later
            // scaling can start from the unscaled values.
            this.SetBasePos(cardImage);
            UIFashionMainList.BaseElement baseElement = new UIFashionMainList.BaseElement();
            baseElement.m_baseImg = cardImage;
            List<UIObject> cloneList = new List<UIObject>();
            // Clone names are the template name plus k, so a clone's name is the same on every
            // card.
            for (int k = 0; k < templateList.Count; k++)
            {
                UIObject uIObject = null;
                string strName = templateList[k].m_strName;
                UIObject.UIObjectType eType = templateList[k].m_eType;
                // Template types not listed here leave uIObject null and are not cloned.
                switch (eType)
                {
                    case UIObject.UIObjectType.Image:
                        uIObject = (this.m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, strName + k, templateList[k].m_pOwner, 0.1f + this.m_baseDepth) as UIImage);
                        break;
                    case UIObject.UIObjectType.Button:
                        uIObject = (this.m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Button, strName + k, templateList[k].m_pOwner, 0f) as UIButton);
                        break;
                    case UIObject.UIObjectType.Text:
                        uIObject = (this.m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Text, strName + k, templateList[k].m_pOwner, 0.1f + this.m_baseDepth) as UIText);
                        break;
                    case UIObject.UIObjectType.Object3D:
                        uIObject = (this.m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Object3D, strName + k, templateList[k].m_pOwner, 0f) as UIObject3D);
                        break;
                    case UIObject.UIObjectType.Icon:
                        uIObject = (this.m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Icon, strName + k, templateList[k].m_pOwner, 0.1f + this.m_baseDepth) as UIIcon);
                        break;
                }
                if (uIObject != null)
                {
                    uIObject.m_fInitX = templateList[k].m_fInitX;
                    uIObject.m_fInitY = templateList[k].m_fInitY;
                    uIObject.m_fWidth = templateList[k].m_fWidth;
                    uIObject.m_fHeight = templateList[k].m_fHeight;
                    uIObject.m_fDepth = templateList[k].m_fDepth;
                    uIObject.m_fAnimLength = templateList[k].m_fAnimLength;
                    uIObject.m_fAnimAccel = templateList[k].m_fAnimAccel;
                    uIObject.m_fAnimX = templateList[k].m_fAnimX;
                    uIObject.m_fAnimY = templateList[k].m_fAnimY;
                    uIObject.m_Rect.SetRect(templateList[k].m_Rect);
                    uIObject.CloneFrom(templateList[k]);
                    uIObject.Initialize();
                    cloneList.Add(uIObject);
                    // SetScale later casts m_UserData back to ObjBasePos, so every child needs
                    // this call before the first OnUpdate.
                    this.SetBasePos(uIObject);
                    // AdjustPos anchors each child to this card; without a father it is left where
                    // scaling put it.
                    uIObject.m_uFatherObj = cardImage;
                    // Only children with a nonzero anchoring mode get edge offsets measured
                    // against the template card; AdjustPos uses those offsets to follow the scaled
                    // card.
                    if (uIObject.m_uOppositeType != 0u)
                    {
                        this.SetOppositeDistance(uIObject, this.m_sprite);
                    }
                    // Image children are the owned or equipped badges: shown only if the fashion
                    // is owned, and showing the equipped image when it is worn. When another sex
                    // is displayed, they start hidden.
                    if (uIObject is UIImage)
                    {
                        uIObject.m_DataTable = new Hashtable();
                        // The fashion id is stored even when hidden, so SetIsHaveText can refresh
                        // the badge later without the fashion list.
                        if (FashionManager.m_curShowSex != RoleInfo.m_uSex)
                        {
                            uIObject.SetVisible(false);
                        }
                        else
                        {
                            DressData dressData = FashionManager.GetDressData(baseData.m_nDefinID);
                            bool beHave = dressData.beHave;
                            bool beUp = dressData.beUp;
                            uIObject.SetVisible(beHave);
                            if (beUp)
                            {
                                (uIObject as UIImage).Load("sz_yizhuangbei", false);
                            }
                            else
                            {
                                (uIObject as UIImage).Load("sz_yiyongyou", false);
                            }
                        }
                        uint definID = baseData.m_nDefinID;
                        uIObject.m_DataTable.Add("id", definID);
                    }
                    else if (uIObject is UIIcon)
                    {
                        uIObject.m_DataTable = new Hashtable();
                        // Icons keep both sexes' fashion data under "girl" and "boy", so ShowSexUI
                        // can switch the icon without a config lookup.
                        if (RoleInfo.m_uSex == 0u)
                        {
                            uIObject.m_DataTable.Add("girl", baseData);
                            uIObject.m_DataTable.Add("boy", otherSexData);
                        }
                        else
                        {
                            uIObject.m_DataTable.Add("boy", baseData);
                            uIObject.m_DataTable.Add("girl", otherSexData);
                        }
                        if (FashionManager.m_curShowSex != RoleInfo.m_uSex)
                        {
                            (uIObject as UIIcon).Load(otherSexData.m_icon);
                        }
                        else
                        {
                            (uIObject as UIIcon).Load(baseData.m_icon);
                        }
                        (uIObject as UIIcon).SetClickScale(false);
                        (uIObject as UIIcon).m_pCallBack = delegate()
                        {
                            // Each card's icon reports its own index; OnImgClick then steps the
                            // carousel one card toward it.
                            this.OnImgClick(tidx);
                        };
                    }
                }
            }
            baseElement.m_baseObj = cloneList;
            this.m_baseElement.Add(baseElement);
        }
        // Templates stay in the panel but hidden, so only the per-card clones are visible.
        for (int l = 0; l < templateList.Count; l++)
        {
            templateList[l].SetVisible(false);
        }
        // The template card's image is cleared and hidden, and its reference dropped;
        // SetOppositeDistance is not called again after this point.
        this.m_sprite.Load("", false);
        this.m_sprite.SetVisible(false);
        this.m_sprite = null;
        // Centres card 0 with no animation; the first OnUpdate snaps the cards and publishes index
        // 0.
        this.BeginMove(0, true);
        this.UpdateDepth();
        this.UpdateImgDepth();
    }
    /// <summary>
    /// Rereads ownership and equipped state for every badge image from its stored "id" and updates
    /// visibility and picture.
    /// </summary>
    internal void SetIsHaveText()
    {
        for (int i = 0; i < this.m_baseElement.Count; i++)
        {
            for (int j = 0; j < this.m_baseElement[i].m_baseObj.Count; j++)
            {
                if (this.m_baseElement[i].m_baseObj[j] is UIImage)
                {
                    uint definId = (uint)this.m_baseElement[i].m_baseObj[j].m_DataTable["id"];
                    bool beHave = FashionManager.GetDressData(definId).beHave;
                    bool beUp = FashionManager.GetDressData(definId).beUp;
                    this.m_baseElement[i].m_baseObj[j].SetVisible(beHave);
                    if (beUp)
                    {
                        (this.m_baseElement[i].m_baseObj[j] as UIImage).Load("sz_yizhuangbei", false);
                    }
                    else
                    {
                        (this.m_baseElement[i].m_baseObj[j] as UIImage).Load("sz_yiyongyou", false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Shows or hides every badge image at once, whether or not it is owned.
    /// </summary>
    internal void VisibleIsHaveText(bool show)
    {
        for (int i = 0; i < this.m_baseElement.Count; i++)
        {
            for (int j = 0; j < this.m_baseElement[i].m_baseObj.Count; j++)
            {
                if (this.m_baseElement[i].m_baseObj[j] is UIImage)
                {
                    this.m_baseElement[i].m_baseObj[j].SetVisible(show);
                }
            }
        }
    }
    /// <summary>
    /// Reloads every card frame for the chosen sex and switches every icon to the matching fashion
    /// data stored in its data table.
    /// </summary>
    internal void ShowSexUI(bool isBoy)
    {
        for (int i = 0; i < this.m_listSprite.Count; i++)
        {
            if (isBoy)
            {
                this.m_listSprite[i].Load("sz_shizhuangkuangnan", false);
            }
            else
            {
                this.m_listSprite[i].Load("sz_shizhuangkuangnv", false);
            }
        }
        for (int j = 0; j < this.m_baseElement.Count; j++)
        {
            if (isBoy)
            {
                for (int k = 0; k < this.m_baseElement[j].m_baseObj.Count; k++)
                {
                    if (this.m_baseElement[j].m_baseObj[k] is UIIcon)
                    {
                        NewFashionConfig.FashionBase fashionBase = (NewFashionConfig.FashionBase)this.m_baseElement[j].m_baseObj[k].m_DataTable["boy"];
                        (this.m_baseElement[j].m_baseObj[k] as UIIcon).Load(fashionBase.m_icon);
                    }
                }
            }
            else
            {
                for (int l = 0; l < this.m_baseElement[j].m_baseObj.Count; l++)
                {
                    if (this.m_baseElement[j].m_baseObj[l] is UIIcon)
                    {
                        NewFashionConfig.FashionBase fashionBase2 = (NewFashionConfig.FashionBase)this.m_baseElement[j].m_baseObj[l].m_DataTable["girl"];
                        (this.m_baseElement[j].m_baseObj[l] as UIIcon).Load(fashionBase2.m_icon);
                    }
                }
            }
        }
    }
    protected override void OnDestroy()
    {
        this.m_uiPanel.Destroy();
    }
    /// <summary>
    /// Order matters: input and tween move the cards first, then scale, child placement and depth
    /// are recomputed from the new x positions, and the object list is re-sorted by the new depths.
    /// </summary>
    internal override void OnUpdate()
    {
        this.OnGui();
        this.MoveObjs();
        this.UpdataScale();
        this.UpdateDepth();
        this.UpdateImgDepth();
        // Restores the normal tween duration after a snap frame; BeginMove(noNeedAdim) therefore
        // only affects moves that reach MoveObjs before the next frame ends.
        if (this.m_d != 0.8f)
        {
            this.m_d = 0.8f;
        }
    }
    /// <summary>
    /// Card size is recomputed every frame from its x, so dragging and tweening change size
    /// continuously.
    /// </summary>
    private void UpdataScale()
    {
        for (int i = 0; i < this.m_listSprite.Count; i++)
        {
            this.SetObjRect(this.m_listSprite[i]);
        }
    }
    /// <summary>
    /// Scales the card by its distance from the centre slot, then scales and re-anchors its
    /// children by the same factor.
    /// </summary>
    private void SetObjRect(UIObject obj)
    {
        if (obj != null)
        {
            Vector2 worldPosition = obj.GetWorldPosition();
            float scaleNum = this.GetScaleNum(worldPosition.x);
            obj.SetMatrix(0f, scaleNum, scaleNum, 0f, 0f, 0f, 0f);
            List<UIObject> fakeElement = this.GetFakeElement(obj);
            this.SetScale(scaleNum, fakeElement);
        }
    }
    private void UpdateImgDepth()
    {
        // The negated comparison sorts the panel's objects by descending m_fDepth.
        this.m_uiPanel.m_ObjectCollection.m_ListObject.Sort((UIObject a, UIObject b) => -a.m_fDepth.CompareTo(b.m_fDepth));
    }
    /// <summary>
    /// Gives each card a depth from its list index and its side of the centre slot, and sets its
    /// children slightly below it (non-icons by 0.02, icons by 0.01). With five cards, base depth 0
    /// and card 2 centred, the values are 0.5, 0.4, 0.3, 0.4, 0.5, so the centre card gets the
    /// smallest value.
    /// </summary>
    private void UpdateDepth()
    {
        for (int i = 0; i < this.m_listSprite.Count; i++)
        {
            Vector2 worldPosition = this.m_listSprite[i].GetWorldPosition();
            float depth = 0f;
            // A card exactly on the centre slot counts as the left side, so its depth comes from
            // the reversed index.
            if (worldPosition.x <= this.m_BasePosX[this.m_destXIdx])
            {
                depth = (this.m_listSprite.Count - 1 - i) * 0.1f + 0.1f + this.m_baseDepth;
            }
            else if (worldPosition.x > this.m_BasePosX[this.m_destXIdx])
            {
                depth = i * 0.1f + 0.1f + this.m_baseDepth;
            }
            this.m_listSprite[i].m_fDepth = UIObjectRender.GetUICameraDepth(depth);
            List<UIObject> fakeElement = this.GetFakeElement(this.m_listSprite[i]);
            // Children are placed just under their card's value, so a card and its children stay
            // together in the descending sort.
            for (int j = 0; j < fakeElement.Count; j++)
            {
                if (!(fakeElement[j] is UIIcon))
                {
                    fakeElement[j].m_fDepth = UIObjectRender.GetUICameraDepth(depth - 0.02f);
                }
                else
                {
                    fakeElement[j].m_fDepth = UIObjectRender.GetUICameraDepth(depth - 0.01f);
                }
            }
        }
    }
    /// <summary>
    /// Runs only while m_moveMark is set. Until m_t reaches m_d, each card is moved along a tween
    /// from m_b to m_b + m_c; after that, every card is snapped onto its target slot and the
    /// centred index is published.
    /// </summary>
    private void MoveObjs()
    {
        if (this.m_moveMark)
        {
            // With m_d set to 0 by a no-animation BeginMove, this check fails at once and the snap
            // branch runs.
            if (this.m_t < this.m_d)
            {
                this.m_moving = true;
                for (int i = 0; i < this.m_listSprite.Count; i++)
                {
                    this.m_t += Time.deltaTime;
                    // Direction is taken from where the tween value lies compared with the card's
                    // current x. The value is then clamped so the card never passes its target m_b
                    // + m_c from either side.
                    float tweenX = Tween.Linear.linear(this.m_t, this.m_b[i], this.m_c[i], this.m_d);
                    Vector2 worldPosition = this.m_listSprite[i].GetWorldPosition();
                    bool isMovingLeft = false;
                    // A card already at the tween value is skipped for this frame.
                    if (worldPosition.x < tweenX)
                    {
                        isMovingLeft = false;
                    }
                    else if (worldPosition.x > tweenX)
                    {
                        isMovingLeft = true;
                    }
                    else if (worldPosition.x == tweenX)
                    {
                        continue;
                    }
                    if (isMovingLeft)
                    {
                        if (tweenX < this.m_b[i] + this.m_c[i])
                        {
                            tweenX = this.m_b[i] + this.m_c[i];
                        }
                    }
                    else if (tweenX > this.m_b[i] + this.m_c[i])
                    {
                        tweenX = this.m_b[i] + this.m_c[i];
                    }
                    worldPosition.x = tweenX;
                    worldPosition.y = this.GetY(tweenX);
                    this.m_listSprite[i].SetWorldPosition(worldPosition.x, worldPosition.y);
                }
            }
            else
            {
                // Placing each card at exactly m_b + m_c removes any difference left by frame-step
                // timing, so the slot x tests in OnGui and UpdateDepth see exact slot values.
                this.m_moving = false;
                for (int j = 0; j < this.m_listSprite.Count; j++)
                {
                    float x = this.m_b[j] + this.m_c[j];
                    Vector2 worldPosition2 = this.m_listSprite[j].GetWorldPosition();
                    worldPosition2.x = x;
                    worldPosition2.y = this.GetY(x);
                    this.m_listSprite[j].SetWorldPosition(worldPosition2.x, worldPosition2.y);
                }
                // Clearing the mark lets OnGui accept input again.
                this.m_moveMark = false;
                this.ShowCurIdxUi();
            }
        }
    }
    /// <summary>
    /// Publishes only when the centred index changed, so repeated moves to the same card do not
    /// refresh the detail panel.
    /// </summary>
    private void ShowCurIdxUi()
    {
        if (this.m_showImgIdx == this.m_finalShowIdx)
        {
            return;
        }
        this.m_finalShowIdx = this.m_showImgIdx;
        FashionManager.m_FashionIndex = this.m_finalShowIdx;
        // The detail panel is refreshed only if it is already open.
        if (IGameUI<UIFashionMainOther>.Instance(false) != null)
        {
            IGameUI<UIFashionMainOther>.Instance(false).ShowCurFashionInfo();
        }
    }
    /// <summary>
    /// Tapping a card's icon moves the carousel one card toward it, not straight to it. For
    /// example, with card 1 centred, tapping card 4 centres card 2.
    /// </summary>
    private void OnImgClick(int tid)
    {
        InputManager.InputState inputState = InputManager.m_InputState[0];
        // A press that moved more than 5 px horizontally was a drag, and the release handler in
        // OnGui deals with it.
        if (Mathf.Abs(inputState.m_fX - this.m_mouseDownPos.x) > 5f)
        {
            return;
        }
        if (this.m_showImgIdx == tid)
        {
            return;
        }
        // Clamping keeps the step inside the list; the step only moves toward the tapped card.
        if (tid > this.m_showImgIdx)
        {
            tid = this.m_showImgIdx + 1;
            if (tid > this.m_listSprite.Count - 1)
            {
                tid = this.m_listSprite.Count - 1;
            }
        }
        else
        {
            tid = this.m_showImgIdx - 1;
            if (tid < 0)
            {
                tid = 0;
            }
        }
        this.m_showImgIdx = tid;
        this.BeginMove(tid, false);
    }
    /// <summary>
    /// Sets a move that brings card tid to the centre slot. Every other card goes to the slot its
    /// index offset would give, clamped to the first or last slot. It records each card's current x
    /// as m_b and the distance to its slot as m_c for MoveObjs.
    /// </summary>
    internal void BeginMove(int tid, bool noNeedAdim = false)
    {
        // With noNeedAdim, m_d becomes 0, so the next MoveObjs places the cards in one frame.
        if (noNeedAdim)
        {
            this.m_d = 0f;
        }
        this.m_showImgIdx = tid;
        // Sets the release-search direction from the target's side of the centre slot, so a later
        // release looks in the matching neighbour slot.
        if (this.m_showImgIdx < this.m_destXIdx)
        {
            this.m_isLeftOnDrag = false;
        }
        else
        {
            this.m_isLeftOnDrag = true;
        }
        for (int i = 0; i < this.m_listSprite.Count; i++)
        {
            int slotIdx = -1;
            if (i == this.m_showImgIdx)
            {
                slotIdx = this.m_destXIdx;
            }
            else if (i < this.m_showImgIdx)
            {
                // Example with card 3 centred: card 2 gets slot 1 (x 627), card 1 gets slot 0, and
                // card 0 would get -1 and is clamped to slot 0.
                slotIdx = this.m_destXIdx - (this.m_showImgIdx - i);
                if (slotIdx < 0)
                {
                    slotIdx = 0;
                }
            }
            else if (i > this.m_showImgIdx)
            {
                // Cards to the right mirror this and are clamped to the last slot, so every card
                // past it stacks at x 1122.
                slotIdx = this.m_destXIdx + (i - this.m_showImgIdx);
                if (slotIdx > this.m_BasePosX.Length - 1)
                {
                    slotIdx = this.m_BasePosX.Length - 1;
                }
            }
            float targetX = this.m_BasePosX[slotIdx];
            Vector2 worldPosition = this.m_listSprite[i].GetWorldPosition();
            // m_b and m_c are indexed by card position, so they must have at least as many entries
            // as m_listSprite; OnCreate sizes both from the fashion count.
            this.m_b[i] = worldPosition.x;
            this.m_c[i] = targetX - worldPosition.x;
            this.m_moveMark = true;
            this.m_t = 0f;
        }
    }
    /// <summary>
    /// Treats each input state as press, hold or release from m_bClicked and m_bClickedLast. A
    /// press records positions, a hold drags cards by a fixed step per frame, and a release picks
    /// the card nearest the centre and tweens it there.
    /// </summary>
    private void OnGui()
    {
        for (int i = 0; i < InputManager.m_InputState.Length; i++)
        {
            InputManager.InputState inputState = InputManager.m_InputState[i];
            // Release: clicked last frame but not now.
            if (!inputState.m_bClicked && inputState.m_bClickedLast)
            {
                if (this.m_moveMark)
                {
                }
                else if (!this.m_isValidArea)
                {
                }
                else
                {
                    this.m_mouseUpPos.x = inputState.m_fX;
                    this.m_mouseUpPos.y = inputState.m_fY;
                    // A release within 5 px of the press is a tap; no card is moved here, and the
                    // icon callback handles the selection.
                    if (Mathf.Abs(this.m_mouseUpPos.x - this.m_mouseDownPos.x) < 5f)
                    {
                        this.m_moving = false;
                    }
                    else
                    {
                        // After a left drag, the first card from the start whose x lies in (835,
                        // 1043] is centred, and the last card is the default if none is found.
                        // After a right drag, the first card from the end in [627, 835) is
                        // centred, and card 0 is the default.
                        int centerIdx = 0;
                        if (this.m_isLeftOnDrag)
                        {
                            centerIdx = this.m_listSprite.Count - 1;
                            for (int j = 0; j < this.m_listSprite.Count; j++)
                            {
                                Vector2 worldPosition = this.m_listSprite[j].GetWorldPosition();
                                if (this.m_BasePosX[this.m_destXIdx] < worldPosition.x && worldPosition.x <= this.m_BasePosX[this.m_destXIdx + 1])
                                {
                                    centerIdx = this.m_listSprite[j].m_myId;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            centerIdx = 0;
                            for (int k = this.m_listSprite.Count - 1; k >= 0; k--)
                            {
                                Vector2 worldPosition2 = this.m_listSprite[k].GetWorldPosition();
                                if (this.m_BasePosX[this.m_destXIdx - 1] <= worldPosition2.x && worldPosition2.x < this.m_BasePosX[this.m_destXIdx])
                                {
                                    centerIdx = this.m_listSprite[k].m_myId;
                                    break;
                                }
                            }
                        }
                        // Snaps the chosen card to the centre with a normal 0.8 s tween.
                        this.m_moving = false;
                        this.BeginMove(centerIdx, false);
                    }
                }
            }
            else if (inputState.m_bClicked && inputState.m_bClickedLast)
            {
                if (this.m_moveMark)
                {
                }
                else if (!this.m_isValidArea)
                {
                }
                else
                {
                    // Only the sign of the pointer's horizontal change is used; its size does not
                    // affect how far cards move.
                    this.m_second.x = inputState.m_fX;
                    this.m_second.y = inputState.m_fY;
                    float dragDx = this.m_second.x - this.m_first.x;
                    this.m_moving = true;
                    // Leftward drag: cards are processed from the start of the list, skipping
                    // those already at or past the left edge slot.
                    if (dragDx < 0f)
                    {
                        this.m_isLeftOnDrag = true;
                        int lastIdxLeft = -1;
                        for (int l = 0; l < this.m_listSprite.Count; l++)
                        {
                            Vector2 worldPosition3 = this.m_listSprite[l].GetWorldPosition();
                            float cardXLeft = worldPosition3.x;
                            // Cards sitting on the leftmost slot cannot move further left.
                            if (cardXLeft <= this.m_BasePosX[0])
                            {
                                continue;
                            }
                            // The move gap comes from the slot the card is on or between. The loop
                            // stops when a card resolves to the same slot index as the previous
                            // moved card, so cards stacked together are not all moved.
                            UIFashionMainList.DisAndIdx destPosx = this.GetDestPosx(cardXLeft, true);
                            if (lastIdxLeft == destPosx.m_idx)
                            {
                                break;
                            }
                            lastIdxLeft = destPosx.m_idx;
                            // Step per frame is gap divided by the number of frames in m_d. With a
                            // 208 px gap, m_d of 0.8 s and a 1/30 s frame, that is 24 frames and
                            // about 8.7 px per frame.
                            float framesLeft = this.m_d / GameRoot.m_fTimeSinceLastFrame;
                            float stepLeft = destPosx.m_dis / framesLeft;
                            cardXLeft -= stepLeft * 1f;
                            if (cardXLeft < this.m_BasePosX[0])
                            {
                                cardXLeft = this.m_BasePosX[0];
                            }
                            worldPosition3.x = cardXLeft;
                            worldPosition3.y = this.GetY(worldPosition3.x);
                            this.m_listSprite[l].SetWorldPosition(worldPosition3.x, worldPosition3.y);
                        }
                    }
                    else if (dragDx > 0f)
                    {
                        this.m_isLeftOnDrag = false;
                        int lastIdxRight = -1;
                        for (int m = this.m_listSprite.Count - 1; m >= 0; m--)
                        {
                            Vector2 worldPosition4 = this.m_listSprite[m].GetWorldPosition();
                            float cardXRight = worldPosition4.x;
                            if (cardXRight >= this.m_BasePosX[this.m_BasePosX.Length - 1])
                            {
                                continue;
                            }
                            UIFashionMainList.DisAndIdx destPosx2 = this.GetDestPosx(cardXRight, false);
                            if (lastIdxRight == destPosx2.m_idx)
                            {
                                break;
                            }
                            lastIdxRight = destPosx2.m_idx;
                            float framesRight = this.m_d / GameRoot.m_fTimeSinceLastFrame;
                            float stepRight = destPosx2.m_dis / framesRight;
                            cardXRight += stepRight * 1f;
                            if (cardXRight > this.m_BasePosX[this.m_BasePosX.Length - 1])
                            {
                                cardXRight = this.m_BasePosX[this.m_BasePosX.Length - 1];
                            }
                            worldPosition4.x = cardXRight;
                            worldPosition4.y = this.GetY(worldPosition4.x);
                            this.m_listSprite[m].SetWorldPosition(worldPosition4.x, worldPosition4.y);
                        }
                    }
                    // The current position becomes the reference for the next frame's direction
                    // test.
                    this.m_first = this.m_second;
                }
            }
            else
            {
                // Press: clicked now but not last frame.
                if (inputState.m_bClicked && !inputState.m_bClickedLast)
                {
                    // Presses during a tween are ignored entirely, including the sound and the
                    // recorded positions.
                    if (this.m_moveMark)
                    {
                        continue;
                    }
                    // The area check is made only at press; the result holds for the rest of the
                    // gesture.
                    this.IsValidArea(inputState);
                    if (!this.m_isValidArea)
                    {
                        continue;
                    }
                    AudioManager.Play("audio/yinxiao_ui_3.wav.audio", false);
                    this.m_first.x = inputState.m_fX;
                    this.m_first.y = inputState.m_fY;
                    // Saved separately from m_first because m_first moves during the drag, and tap
                    // detection needs the original press point.
                    this.m_mouseDownPos = this.m_first;
                }
            }
        }
    }
    /// <summary>
    /// A press counts only if no overlay UI is open and it lies within y 172 to 550 and right of x
    /// 564, bounds excluded.
    /// </summary>
    private void IsValidArea(InputManager.InputState state)
    {
        if (this.IsExistOtherHighUI())
        {
            this.m_isValidArea = false;
        }
        else if (state.m_fY > 172f && state.m_fY < 550f && state.m_fX > 564f)
        {
            this.m_isValidArea = true;
        }
        else
        {
            this.m_isValidArea = false;
        }
    }
    /// <summary>
    /// True while any of the listed fashion dialogs has an instance, which blocks carousel input.
    /// </summary>
    private bool IsExistOtherHighUI()
    {
        return IGameUI<UIFashionPreview>.Instance(false) != null || IGameUI<UIFashionPreview>.Instance(false) != null || IGameUI<UIFashionJJSuc>.Instance(false) != null || IGameUI<UIFashionBuySuc>.Instance(false) != null;
    }
    /// <summary>
    /// Returns the neighbour slot index for a drag and the pixel gap to it. For a card exactly on a
    /// slot, it is the previous slot when isLeft is set and the next slot otherwise, clamped at the
    /// ends. For a card between two slots, it is the right-hand slot and the gap between them,
    /// whatever the direction. Every slot is checked and the last match wins; a card outside all
    /// slots gets index 0 and gap 0.
    /// </summary>
    private UIFashionMainList.DisAndIdx GetDestPosx(float curx, bool isLeft)
    {
        float dis = 0f;
        int idx = 0;
        for (int i = 0; i < this.m_BasePosX.Length; i++)
        {
            // Example: x 835 with isLeft gives index 1 and gap 208, and x 548 with isLeft gives
            // index 0 and gap 0.
            if (curx == this.m_BasePosX[i])
            {
                if (isLeft)
                {
                    idx = i - 1;
                    if (idx < 0)
                    {
                        idx = 0;
                    }
                    dis = this.m_BasePosX[i] - this.m_BasePosX[idx];
                }
                else
                {
                    idx = i + 1;
                    if (idx > this.m_BasePosX.Length - 1)
                    {
                        idx = this.m_BasePosX.Length - 1;
                    }
                    dis = this.m_BasePosX[idx] - this.m_BasePosX[i];
                }
            }
            else
            {
                // For the last slot the next index clamps to itself, so the open interval test
                // below cannot match there.
                int nextIdx = i + 1;
                if (nextIdx > this.m_BasePosX.Length - 1)
                {
                    nextIdx = this.m_BasePosX.Length - 1;
                }
                // Example: x 700 lies between 627 and 835, giving index 2 and gap 208.
                if (this.m_BasePosX[i] < curx && curx < this.m_BasePosX[nextIdx])
                {
                    idx = i + 1;
                    if (idx > this.m_BasePosX.Length - 1)
                    {
                        idx = this.m_BasePosX.Length - 1;
                    }
                    dis = this.m_BasePosX[idx] - this.m_BasePosX[i];
                }
            }
        }
        return new UIFashionMainList.DisAndIdx
        {
            m_dis = dis,
            m_idx = idx
        };
    }
    /// <summary>
    /// All cards share one y, so x is not used.
    /// </summary>
    private float GetY(float x)
    {
        return this.m_BasePosy;
    }
    /// <summary>
    /// Scale falls linearly from 1.4 at the centre slot by 1 per 800 px, floored at 0. At x 627 or
    /// 1043 (208 px away) it is 1.14, and at x 548 or 1122 (287 px away) it is about 1.041.
    /// </summary>
    private float GetScaleNum(float x)
    {
        float scale = 1.4f;
        float distance = Mathf.Abs(x - this.m_BasePosX[this.m_destXIdx]);
        scale -= distance / 800f;
        if (scale < 0f)
        {
            scale = 0f;
        }
        return scale;
    }
    /// <summary>
    /// Stores the object's original rect, size, and font size or 3D scale in m_UserData, so scaling
    /// always starts from these base values and never from an already scaled value.
    /// </summary>
    private void SetBasePos(UIObject obj)
    {
        UIFashionMainList.ObjBasePos objBasePos = new UIFashionMainList.ObjBasePos();
        objBasePos.m_baseTop = obj.m_Rect.m_fTop;
        objBasePos.m_baseBottom = obj.m_Rect.m_fBottom;
        objBasePos.m_baseLeft = obj.m_Rect.m_fLeft;
        objBasePos.m_baseRight = obj.m_Rect.m_fRight;
        objBasePos.m_baseWidth = obj.m_fWidth;
        objBasePos.m_baseHeight = obj.m_fHeight;
        if (obj is UIText)
        {
            objBasePos.m_baseFontSize = (obj as UIText).m_uFontSize;
        }
        if (obj is UIObject3D)
        {
            objBasePos.m_baseScale = (obj as UIObject3D).m_fObjectScale;
        }
        obj.m_UserData = objBasePos;
    }
    /// <summary>
    /// Records the object's offsets from baseObj's top-left corner and from its right and bottom
    /// edges; AdjustPos adds these to the scaled card rect. It does nothing when baseObj is null.
    /// </summary>
    private void SetOppositeDistance(UIObject obj, UIObject baseObj)
    {
        if (baseObj == null)
        {
            return;
        }
        float baseX;
        float baseY;
        baseObj.GetWorldPosition(out baseX, out baseY);
        float objX;
        float objY;
        obj.GetWorldPosition(out objX, out objY);
        obj.m_OppositeDistance.m_fLeft = objX - baseX;
        obj.m_OppositeDistance.m_fTop = objY - baseY;
        obj.m_OppositeDistance.m_fRight = objX - (baseX + baseObj.m_fWidth);
        obj.m_OppositeDistance.m_fDown = objY - (baseY + baseObj.m_fHeight);
    }
    /// <summary>
    /// Scales each child by the card's factor in the way its type needs, then re-anchors it to the
    /// scaled card.
    /// </summary>
    private void SetScale(float fScale, List<UIObject> fakeList)
    {
        for (int i = 0; i < fakeList.Count; i++)
        {
            UIObject fakeObj = fakeList[i];
            if (fakeObj != null)
            {
                UIFashionMainList.ObjBasePos objBasePos = (UIFashionMainList.ObjBasePos)fakeObj.m_UserData;
                if (fakeObj is UIText)
                {
                    // Font size is rounded to a whole point: a base of 20 at scale 1.14 gives
                    // 22.8, which becomes 23.
                    float fontSize = objBasePos.m_baseFontSize * fScale;
                    (fakeObj as UIText).SetFontSize((uint)Mathf.RoundToInt(fontSize));
                }
                else if (fakeObj is UIObject3D)
                {
                    float objScale = objBasePos.m_baseScale * fScale;
                    (fakeObj as UIObject3D).SetScale(objScale);
                }
                else
                {
                    // Other widgets are scaled through their matrix, and their position is
                    // re-initialised before AdjustPos moves them.
                    fakeObj.SetMatrix(0f, fScale, fScale, 0f, 0f, 0f, 0f);
                    fakeObj.InitPosition();
                }
                // Runs for every child type, so text and 3D objects are also repositioned on the
                // card.
                this.AdjustPos(fakeObj, fScale);
            }
        }
    }
    /// <summary>
    /// Finds an anchor point on the father card (align 0 is left or top, 1 is centre, 2 is right or
    /// bottom) and builds a rect of the card's base size times fScale, centred on it. The child is
    /// placed on that rect by its m_uOppositeType using the offsets from SetOppositeDistance.
    /// </summary>
    private void AdjustPos(UIObject obj, float fScale)
    {
        UIObject uFatherObj = obj.m_uFatherObj;
        if (uFatherObj == null)
        {
            return;
        }
        float anchorX = uFatherObj.m_Rect.m_fLeft;
        float anchorY = uFatherObj.m_Rect.m_fTop;
        if (uFatherObj.m_nMatrixAlignX == 1)
        {
            anchorX += uFatherObj.m_Rect.GetWidth() / 2f;
        }
        else if (uFatherObj.m_nMatrixAlignX == 2)
        {
            anchorX += uFatherObj.m_Rect.GetWidth();
        }
        if (uFatherObj.m_nMatrixAlignY == 1)
        {
            anchorY += uFatherObj.m_Rect.GetHeight() / 2f;
        }
        else if (uFatherObj.m_nMatrixAlignY == 2)
        {
            anchorY += uFatherObj.m_Rect.GetHeight();
        }
        // Uses the card's stored width and height rather than its current rect, so the size comes
        // only from fScale. Example: width 200 at scale 1.4 gives 280, and rectLeft is the anchor
        // x minus 140.
        float scaledWidth = fScale * uFatherObj.m_fWidth;
        float scaledHeight = fScale * uFatherObj.m_fHeight;
        float rectLeft = anchorX - scaledWidth / 2f;
        float rectTop = anchorY - scaledHeight / 2f;
        float objX;
        float objY;
        obj.GetWorldPosition(out objX, out objY);
        float x;
        float y;
        // Types 1 to 8 pin the child to the top-left, top-centre, top-right, middle-left,
        // middle-right, bottom-left, bottom-centre and bottom-right of the scaled rect; any other
        // value centres the child on the anchor.
        switch (obj.m_uOppositeType)
        {
            case 1u:
                x = rectLeft + obj.m_OppositeDistance.m_fLeft;
                y = rectTop + obj.m_OppositeDistance.m_fTop;
                break;
            case 2u:
                x = anchorX;
                y = rectTop + obj.m_OppositeDistance.m_fTop;
                break;
            case 3u:
                // The corner types 3 and 8 are also shifted by GetFakeNumber(fScale), which grows
                // with scale.
                x = rectLeft + scaledWidth + obj.m_OppositeDistance.m_fRight - this.GetFakeNumber(fScale);
                y = rectTop + obj.m_OppositeDistance.m_fTop + this.GetFakeNumber(fScale);
                break;
            case 4u:
                x = rectLeft + obj.m_OppositeDistance.m_fLeft;
                y = anchorY;
                break;
            case 5u:
                x = rectLeft + scaledWidth + obj.m_OppositeDistance.m_fRight;
                y = anchorY;
                break;
            case 6u:
                x = rectLeft + obj.m_OppositeDistance.m_fLeft;
                y = rectTop + scaledHeight + obj.m_OppositeDistance.m_fDown;
                break;
            case 7u:
                x = anchorX;
                y = rectTop + scaledHeight + obj.m_OppositeDistance.m_fDown;
                break;
            case 8u:
                x = rectLeft + scaledWidth + obj.m_OppositeDistance.m_fRight - this.GetFakeNumber(fScale);
                y = rectTop + scaledHeight + obj.m_OppositeDistance.m_fDown - this.GetFakeNumber(fScale);
                break;
            default:
                x = anchorX - obj.m_fWidth / 2f;
                y = anchorY - obj.m_fHeight / 2f;
                break;
        }
        obj.SetWorldPosition(x, y);
    }
    /// <summary>
    /// Piecewise-linear correction in pixels, changing at scale 1.14. At the centre scale 1.4 it
    /// gives 46.15 × 1.4 − 50, about 14.6. At 1.14 the else branch applies and gives 2.0, and at
    /// the edge scale of about 1.041 it gives about 0.025.
    /// </summary>
    private float GetFakeNumber(float x)
    {
        float result;
        if (x > 1.14)
        {
            result = 46.15f * x - 50f;
        }
        else
        {
            result = 20f * x - 20.8f;
        }
        return result;
    }
    /// <summary>
    /// Finds a card's children by comparing names with each BaseElement's card, and returns null
    /// when no card matches.
    /// </summary>
    private List<UIObject> GetFakeElement(UIObject baseObj)
    {
        for (int i = 0; i < this.m_baseElement.Count; i++)
        {
            if (baseObj.m_strName == this.m_baseElement[i].m_baseImg.m_strName)
            {
                return this.m_baseElement[i].m_baseObj;
            }
        }
        return null;
    }
    private void OnClickClose()
    {
        IGameUI<UIFashionMainList>.Close(true);
    }
    /// <summary>
    /// A card image and the child widgets cloned for it, in template order.
    /// </summary>
    private class BaseElement
    {
        internal UIImage m_baseImg;
        internal List<UIObject> m_baseObj = new List<UIObject>();
    }
    /// <summary>
    /// Original geometry of a widget, kept in its m_UserData by SetBasePos; only the font size and
    /// 3D scale are read back by SetScale.
    /// </summary>
    private class ObjBasePos
    {
        internal float m_baseWidth;
        internal float m_baseHeight;
        internal float m_baseLeft;
        internal float m_baseTop;
        internal float m_baseRight;
        internal float m_baseBottom;
        internal float m_baseFontSize;
        internal float m_baseScale;
    }
    /// <summary>
    /// Result of GetDestPosx: the slot index a dragged card is heading for and the pixel gap used
    /// to size its per-frame step.
    /// </summary>
    private class DisAndIdx
    {
        public float m_dis;
        public int m_idx;
    }
}
