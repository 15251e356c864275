/*
 * Shows the AnimalsKuaFuBossManage.m_HongBao state: who beat the boss, a log of claims and a
 * three-digit rolling counter of claims left. OnCreate puts a 0 into each digit list and calls
 * ShowHongBao. OnUpdate counts down the claim cooldown and the log refresh timer, shows the time
 * until the window opens or ends, toggles btn_get, and closes the panel once the window has ended.
 * OnClickGet checks the window and the claims left before sending a claim. Destroying the panel
 * requests the current boss again.
 */
using System;
using System.Text;
using Message;
using UnityEngine;

internal class UIWorldBossHongBao : IGameUI<UIWorldBossHongBao>
{
	private UIPanel m_uiPanel = null;

	/// <summary>
	/// One list per digit position, hundreds first. Scrolling from an old digit line to a new one
	/// makes that digit roll.
	/// </summary>
	private UIList[] m_listNum = new UIList[3];

	private UIList m_listLog = null;

	private UIText m_txtDesc = null;

	private UIText m_txtTime = null;

	private UIObject3D m_effectGet = null;

	private uint m_nPreNumber = 0u;

	private const float ROLL_TIME = 0.5f;

	/// <summary>
	/// Claim cooldown in seconds. Starting at 1 means a claim is sent only after about one second
	/// of updates.
	/// </summary>
	private float m_fHoldTime = 1f;

	private const float UPADTE_INTERVAL = 10f;

	/// <summary>
	/// Starts at 0 so the first update already requests the log, and later requests follow every 10
	/// seconds.
	/// </summary>
	private float m_fUpdateLogTime = 0f;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uiworld_boss_hongbao.xml");
		m_uiPanel.SetCallBack("btn_close", OnClickClose);
		m_uiPanel.SetCallBack("btn_get", OnClickGet);
		m_listLog = (UIList)m_uiPanel.GetObject("list_log", UIObject.UIObjectType.List);
		m_txtDesc = (UIText)m_uiPanel.GetObject("txt_desc", UIObject.UIObjectType.Text);
		m_txtTime = (UIText)m_uiPanel.GetObject("txt_time", UIObject.UIObjectType.Text);
		m_effectGet = (UIObject3D)m_uiPanel.GetObject("effect_get", UIObject.UIObjectType.Object3D);
		for (int i = 0; i < 3; i++)
		{
			m_listNum[i] = (UIList)m_uiPanel.GetObject("list_num" + i, UIObject.UIObjectType.List);
			m_listNum[i].m_bRollEnable = false;
			UIList.Element element = m_listNum[i].AddLine();
			UIImage digitImage = (UIImage)element.m_Collection.GetObject("img_num", UIObject.UIObjectType.Image);
			digitImage.Load("hongbao_shuzi0", false);
			m_listNum[i].AdjustSize();
			// Moves the slider to one element's size with zero duration, the same end position
			// that ShowLeftNumber scrolls to.
			m_listNum[i].m_Scroll.SetSlider(element.m_fSize, 0f);
		}
		// With m_nPreNumber at 0, the first ShowLeftNumber call changes the digits with no roll
		// time.
		m_nPreNumber = 0u;
		ShowHongBao();
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
		AnimalsKuaFuBossManage.SendGetCurBossMsg();
	}

	internal override void OnUpdate()
	{
		if (m_fHoldTime > 0f)
		{
			m_fHoldTime -= GameRoot.m_fTimeSinceLastFrame;
		}
		if (AnimalsKuaFuBossManage.m_HongBao != null)
		{
			double serverTimeNow = RoleInfo.getServerTimeNow();
			bool isOpen = true;
			double leftSeconds;
			// Before rpopentime the begin countdown shows and the button is hidden. From then on
			// the end countdown shows until rpendtime passes, and then the panel closes.
			if (serverTimeNow >= AnimalsKuaFuBossManage.m_HongBao.rpopentime)
			{
				leftSeconds = AnimalsKuaFuBossManage.m_HongBao.rpendtime - serverTimeNow;
				if (leftSeconds >= 0.0)
				{
					m_txtTime.SetText(StringManager.GetString("WORLD_HONG_BAO_END_TIME") + ":#c22f400" + GameCommon.ChangeTime((uint)leftSeconds));
				}
				else
				{
					Close(false);
				}
			}
			else
			{
				isOpen = false;
				leftSeconds = AnimalsKuaFuBossManage.m_HongBao.rpopentime - serverTimeNow;
				if (leftSeconds >= 0.0)
				{
					m_txtTime.SetText(StringManager.GetString("WORLD_HONG_BAO_BEGIN_TIME") + ":#c22f400" + GameCommon.ChangeTime((uint)leftSeconds));
				}
			}
			m_uiPanel.SetObjectVisible("btn_get", isOpen);
		}
		m_fUpdateLogTime -= GameRoot.m_fTimeSinceLastFrame;
		if (m_fUpdateLogTime < 0f)
		{
			AnimalsKuaFuBossManage.SendGetHongBaoLogMsg();
			m_fUpdateLogTime = UPADTE_INTERVAL;
		}
	}

	private void OnClickClose()
	{
		Close(false);
	}

	private void OnClickGet()
	{
		if (AnimalsKuaFuBossManage.m_HongBao != null)
		{
			double serverTimeNow = RoleInfo.getServerTimeNow();
			// The window includes rpopentime and excludes rpendtime. Claims are refused once
			// loottimes reaches m_nHasFightTimes.
			bool isOpen = serverTimeNow >= AnimalsKuaFuBossManage.m_HongBao.rpopentime && serverTimeNow < AnimalsKuaFuBossManage.m_HongBao.rpendtime;
			if (!isOpen)
			{
				TipsManage.ShowTips(StringManager.GetString("WORLD_HONG_BAO_TIME_OVER"));
			}
			else if (AnimalsKuaFuBossManage.m_HongBao.loottimes >= AnimalsKuaFuBossManage.m_nHasFightTimes)
			{
				TipsManage.ShowTips(StringManager.GetString("WORLD_HONG_BAO_NO_TIMES"));
			}
			else
			{
				if (m_fHoldTime <= 0f)
				{
					AnimalsKuaFuBossManage.SendGetHongBaoMsg();
					// Random.Range with integer bounds excludes the upper one, so the next
					// cooldown is 2 to 6 whole seconds.
					m_fHoldTime = UnityEngine.Random.Range(2, 7);
				}
				else
				{
					TipsManage.ShowTips(StringManager.GetString("WORLD_HONG_BAO_NOT_GET"));
				}
				// The effect plays on every click inside the window with claims left, including
				// clicks blocked by the cooldown.
				m_effectGet.LoadUIEffect(232u);
			}
		}
		else
		{
			TipsManage.ShowTips(StringManager.GetString("WORLD_HONG_BAO_TIME_OVER"));
		}
	}

	internal void ShowHongBao()
	{
		if (AnimalsKuaFuBossManage.m_HongBao != null)
		{
			if (AnimalsKuaFuBossManage.m_HongBao.beatname != "")
			{
				m_txtDesc.SetText(string.Format(StringManager.GetString("WORLD_BOSS_KILLER"), GameCommon.GetQualityColor(GameCommon.ClearColor(ServiceWarManager.GetServerName(AnimalsKuaFuBossManage.m_HongBao.serverid)) + AnimalsKuaFuBossManage.m_HongBao.beatname, AnimalsKuaFuBossManage.m_HongBao.color)));
			}
			else
			{
				m_txtDesc.SetText("");
			}
			ShowLog();
			ShowLeftNumber();
		}
	}

	internal void ShowLog()
	{
		m_listLog.Clear();
		for (int i = 0; i < AnimalsKuaFuBossManage.m_listHBLog.Count; i++)
		{
			UIList.Element element = m_listLog.AddLine();
			UIText logText = (UIText)element.m_Collection.GetObject("txt_log", UIObject.UIObjectType.Text);
			RPLogInfo rPLogInfo = AnimalsKuaFuBossManage.m_listHBLog[i];
			string rewardText = "";
			int j = 0;
			global::Item.Config rewardItem;
			for (; j < rPLogInfo.rpreward.Count; j++)
			{
				OneReward pOneReward = rPLogInfo.rpreward[j];
				rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)pOneReward.RewardType, pOneReward.defineid);
				if (rewardItem != null)
				{
					rewardText += GameCommon.GetQualityColor(rewardItem.m_strName + "x" + GameCommon.changeWan(pOneReward.count, 100u), rewardItem.m_uQuality);
				}
			}
			string txt = string.Format(StringManager.GetString("WORLD_HONG_BAO_LOG"), GameCommon.GetQualityColor(rPLogInfo.playername, rPLogInfo.color), rewardText);
			logText.SetText(txt);
			logText.m_pParseCallBack = TextRenderCallBack;
			logText.m_UserData = element;
		}
	}

	private void TextRenderCallBack(UIText txtInfo)
	{
		UIList.Element element = (UIList.Element)txtInfo.m_UserData;
		// Height beyond one font-size line is added to the row, so a render height of 60 with font
		// size 20 adds 40. The slider is then set to the sum of all row sizes, and clearing the
		// callback lets each row grow only once.
		float extraHeight = txtInfo.m_fRenderHeight - txtInfo.m_uFontSize;
		element.m_fSize += extraHeight;
		m_listLog.AdjustSize();
		float totalSize = 0f;
		for (int i = 0; i < m_listLog.m_ListElement.Count; i++)
		{
			totalSize += m_listLog.m_ListElement[i].m_fSize;
		}
		m_listLog.m_Scroll.SetSlider(totalSize);
		txtInfo.m_pParseCallBack = null;
	}

	internal void ShowLeftNumber()
	{
		uint nLeftOrderNumber = AnimalsKuaFuBossManage.m_nHasFightTimes - AnimalsKuaFuBossManage.m_HongBao.loottimes;
		nLeftOrderNumber = Math.Max(0u, nLeftOrderNumber);
		// D3 pads to three digits, so 11 becomes 011. A value of 1000 or more has four characters,
		// so the length check skips the roll while m_nPreNumber is still updated.
		string newDigits = nLeftOrderNumber.ToString("D3");
		string oldDigits = m_nPreNumber.ToString("D3");
		float fStepTime = (float)((m_nPreNumber <= 0) ? 0.0 : 0.5);
		if (newDigits.Length == 3 && oldDigits.Length == 3)
		{
			for (int i = 0; i < 3; i++)
			{
				// Only changed positions are rebuilt, with the old digit line followed by the new
				// one and a scroll to the new line. From 12 to 11 only the last list rolls, from 2
				// to 1, over 0.5 seconds.
				if (newDigits[i] != oldDigits[i])
				{
					m_listNum[i].Clear();
					UIList.Element element = m_listNum[i].AddLine();
					UIImage digitImage = (UIImage)element.m_Collection.GetObject("img_num", UIObject.UIObjectType.Image);
					digitImage.Load("hongbao_shuzi" + oldDigits[i], false);
					element = m_listNum[i].AddLine();
					digitImage = (UIImage)element.m_Collection.GetObject("img_num", UIObject.UIObjectType.Image);
					digitImage.Load("hongbao_shuzi" + newDigits[i], false);
					m_listNum[i].AdjustSize();
					m_listNum[i].m_Scroll.SetSlider(element.m_fSize, fStepTime);
				}
			}
		}
		m_nPreNumber = nLeftOrderNumber;
	}
}
