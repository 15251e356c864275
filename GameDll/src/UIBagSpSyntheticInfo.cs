/*
 * Shows a short item-synthesis effect over the bag. setSpSyntheticInfo stores the equip item,
 * starts a 1.3-second countdown and hides the bag by scaling its panel to zero. OnUpdate counts
 * the timer down each frame, then restores the bag, plays a sound, opens the equip detail view for
 * the item and closes itself.
 */
using UnityEngine;
using Common;
class UIBagSpSyntheticInfo : IGameUI<UIBagSpSyntheticInfo>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uibagSpSyntheticInfo.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uibagSpSyntheticInfo.xml is error");
            return;
        }
        m_icon = (UIIcon)m_uiPanel.GetObject("icon", UIObject.UIObjectType.Icon);
        m_dongHua = (UIObject3D)m_uiPanel.GetObject("donghua", UIObject.UIObjectType.Object3D);
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // Runs only while a countdown is pending. Once the timer drops to zero or below, the block
        // fires a single time, because later frames fail this test.
        if (m_leftTime > 0)
        {
            m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_leftTime <= 0)
            {
                if (m_bag != null)
                {
                    m_bag.m_uiPanel.m_vScale = new Vector3(1.0f, 1.0f, 1.0f);
                    m_bag.ShowOrHideJianTou(true);
                }
                AudioManager.Play("audio/yinxiao_tishi1.wav.audio", false);
                IGameUI<ItemEquipDetailMain>.Instance(true).SetEquip(m_item);
                Close(false);
            }
        }
    }

    void OnClickClose()
    {
        Close(false);
    }
    UIPanel m_uiPanel = null;
    UIIcon m_icon = null;
    UIObject3D m_dongHua = null;
    internal void setSpSyntheticInfo(RoleItem.EquipItem item)
    {
        if(item == null)
            return;
        m_item = item;
        // The timer starts even if the bag is absent; OnUpdate then skips restoring the bag when it
        // runs out.
        m_leftTime = 1.3f;
        m_bag = IGameUI<BagMain>.Instance(false);
        if (m_bag == null)
            return;
        // A zero scale hides the bag without closing it, so OnUpdate can later restore it to full
        // size.
        m_bag.m_uiPanel.m_vScale = new Vector3(0.0f, 0.0f, 0.0f);
        m_bag.ShowOrHideJianTou(false);
        m_icon.Load(item.m_Config.m_strIcon + "_Big");
        m_dongHua.LoadUIEffect(50, 0.0f);
        m_icon.SetVisible(false);
    }
    float m_leftTime = 0;
    BagMain m_bag = null;
    RoleItem.EquipItem m_item = null;
}
