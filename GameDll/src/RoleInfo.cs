/*
 * Keeps the local player's profile, currency balances and recovery timers in static fields and
 * keeps them in step with server packets. Init registers one handler per message id; each handler
 * overwrites or adjusts fields, then raises an EventManager event or refreshes whichever windows
 * are open. Update must run every frame: it counts the recovery timers down once per accumulated
 * second and asks the server for fresh values when one runs out. The common-data list also holds
 * server clock values, which the time helpers use to turn local time into server time and to word
 * how long ago a player went offline.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class RoleInfo
{
	/// <summary>
	/// Currency type codes. In hex these are the same numbers that the money handlers compare
	/// against as raw values, e.g. 0x34 = 52 for eMoney and 0x33 = 51 for eDiamond.
	/// </summary>
	internal enum EMoneyType
	{
		eDiamond = 0x33,
		eMoney = 0x34,
		eDreamMoney = 0x3B,
		eJunGong = 0x3C,
		eJunTuan = 0x39,
		eYongMoney = 0x3D,
		eCanJuan = 0x3A,
		ePrestige = 0x3E,
		eZhanPai = 0x41,
		eVipExp = 0x42,
		eTuangouJuan = 0x44,
		eTuangouJifen = 0x45,
		ePetShouHun = 0x46,
		eQiLingJingHua = 0x49,
		eXingYuBi = 0x4A
	}

	internal static string m_strName = "";

	internal static string m_strGuid = "";

	/// <summary>
	/// Default head icon sprite name, used until something else assigns one.
	/// </summary>
	internal static string m_strHeadIcon = "main_headicon1";

	internal static string m_strHeadKuang = "";

	internal static uint m_uQuality = 0u;

	internal static uint m_uVipLevel = 0u;

	internal static uint m_uLevel = 0u;

	internal static uint m_uExp = 0u;

	internal static uint m_uJob = 0u;

	internal static uint m_ostime = 0u;

	internal static uint m_uSex = 0u;

	internal static uint m_uFight = 0u;

	internal static uint m_uDiamond = 0u;

	internal static uint m_uMoney = 0u;

	internal static uint m_uDreamMoney = 0u;

	internal static uint m_uJunGong = 0u;

	internal static uint m_uJuntuan = 0u;

	internal static uint m_uCommission = 0u;

	internal static uint m_uCanjuan = 0u;

	internal static uint m_uPrestige = 0u;

	internal static uint m_uYongMoney = 0u;

	internal static uint m_uStrength = 0u;

	/// <summary>
	/// Seconds left until the next strength recovery. calculateLeftTime lowers it by one per
	/// elapsed second, and OnPlayerAutoInc resets it from the server.
	/// </summary>
	internal static float m_fStrengthRecTime = 0f;

	internal static uint m_uEnergy = 0u;

	internal static float m_fEnergyRecTime = 0f;

	internal static uint m_uZTLing = 0u;

	internal static float m_fZTLingRecTime = 0f;

	internal static uint m_uTPLevel = 0u;

	internal static uint m_uTuangouJuan = 0u;

	internal static uint m_uTuangouJifen = 0u;

	internal static uint m_uZhanPai = 0u;

	internal static uint m_uPetShouHun = 0u;

	internal static uint m_uVipExp = 0u;

	internal static uint m_uQLJH = 0u;

	internal static uint m_uXYMoney = 0u;

	internal static VipLevel.Config m_Vip = null;

	/// <summary>
	/// Level held just before the latest level-up packet; -1 means no level-up has been received
	/// yet.
	/// </summary>
	internal static int m_uOldLevel = -1;

	/// <summary>
	/// Strength held before the latest auto-increment packet. -1 marks "never set", and the first
	/// packet then copies the current count in so the two start out equal.
	/// </summary>
	internal static int m_uOldStrength = -1;

	internal static int m_uOldEnergy = -1;

	internal static uint m_uRenderID = 0u;

	internal static uint m_uDefindID = 0u;

	/// <summary>
	/// Local seconds minus server seconds, both counted from DateTime ticks. It is set from
	/// common-data position 1002 and stays 0 until that entry arrives.
	/// </summary>
	internal static long m_serveDeviation = 0L;

	internal static uint m_sgz = 0u;

	internal static uint m_nDressID = 0u;

	internal static uint m_nDressLevel = 0u;

	internal static uint m_vipCurNum = 0u;

	internal static uint m_vipAllNum = 0u;

	internal static uint m_vipNextNum = 0u;

	/// <summary>
	/// Common server data keyed by dpos. Handlers merge into it, getOneComDataByType searches it,
	/// and the server-time helpers read their values from it.
	/// </summary>
	internal static List<OneComData> m_ComDatalist = new List<OneComData>();

	internal static List<uint> m_mu_gxget = new List<uint>();

	internal static List<uint> m_pray_boxget = new List<uint>();

	internal static List<uint> m_fundbacklist = new List<uint>();

	internal static List<uint> m_fundrewardlist = new List<uint>();

	internal static List<byte> m_boss_ryrewards = new List<byte>();

	internal static List<byte> m_boss_jsrewards = new List<byte>();

	internal static List<byte> m_fac_tgjl = new List<byte>();

	/// <summary>
	/// Frame time gathered since the last one-second tick; it always holds the leftover fraction
	/// between calls.
	/// </summary>
	private static float m_addTime = 0f;

	internal static uint m_createtime = 0u;

	internal static uint m_uLevelUPTime = 0u;

	internal static string m_language = "CN";

	internal static bool m_LevelUp_Saodang_Bool = false;

	/// <summary>
	/// Sets default level and money, then routes each server message id to its handler. It has to
	/// run before those packets arrive, or they reach no handler here.
	/// </summary>
	internal static void Init()
	{
		RoleInfo.m_uLevel = 1u;
		RoleInfo.m_uMoney = 0u;
		Network.Register(1794, new Network.NetworkMessageCallBack(RoleInfo.OnPlayerAutoInc));
		Network.Register(1792, new Network.NetworkMessageCallBack(RoleInfo.OnPlayerMoney));
		Network.Register(1793, new Network.NetworkMessageCallBack(RoleInfo.OnPlayerMoneyChange));
		Network.Register(813, new Network.NetworkMessageCallBack(RoleInfo.OnPlayerZDL));
		Network.Register(1801, new Network.NetworkMessageCallBack(RoleInfo.OnUpdateRenderID));
		Network.Register(1802, new Network.NetworkMessageCallBack(RoleInfo.OnUpdateDressInfo));
		Network.Register(1807, new Network.NetworkMessageCallBack(RoleInfo.OnUpdatePlayerComData));
		Network.Register(812, new Network.NetworkMessageCallBack(RoleInfo.OnPlayerVIPData));
		Network.Register(1808, new Network.NetworkMessageCallBack(RoleInfo.OnUpdatePlayerComTabel));
		Network.Register(809, new Network.NetworkMessageCallBack(RoleInfo.OnPlayerLevelUp));
		Network.Register(1838, new Network.NetworkMessageCallBack(RoleInfo.OnModifyPlayerName));
		Network.Register(1839, new Network.NetworkMessageCallBack(RoleInfo.OnPlayerDressInfo));
	}

	internal static void Update()
	{
		RoleInfo.calculateLeftTime();
	}

	/// <summary>
	/// Simulates a one-second clock from frame deltas. When a positive recovery timer drops to zero
	/// or below, one CS_PlayerAutoInc request is sent, and the server's reply (OnPlayerAutoInc)
	/// brings new counts and timers.
	/// </summary>
	private static void calculateLeftTime()
	{
		RoleInfo.m_addTime += GameRoot.m_fTimeSinceLastFrame;
		bool isBelowOneSecond = RoleInfo.m_addTime < 1f;
		if (!isBelowOneSecond)
		{
			// Only one second is taken off per call, so a frame longer than two seconds is used up
			// over the following frames instead of all at once.
			RoleInfo.m_addTime -= 1f;
			bool needRequest = false;
			// A timer at zero or below is skipped. It therefore triggers at most one request, and
			// stays idle until the server sets a new time. Example: 1.5 goes to 0.5 and no request
			// is sent; the next tick gives -0.5, so a request is sent.
			bool isStrengthCounting = RoleInfo.m_fStrengthRecTime > 0f;
			if (isStrengthCounting)
			{
				RoleInfo.m_fStrengthRecTime -= 1f;
				bool isStrengthDone = RoleInfo.m_fStrengthRecTime <= 0f;
				if (isStrengthDone)
				{
					needRequest = true;
				}
			}
			bool isEnergyCounting = RoleInfo.m_fEnergyRecTime > 0f;
			if (isEnergyCounting)
			{
				RoleInfo.m_fEnergyRecTime -= 1f;
				bool isEnergyDone = RoleInfo.m_fEnergyRecTime <= 0f;
				if (isEnergyDone)
				{
					needRequest = true;
				}
			}
			bool isZTLingCounting = RoleInfo.m_fZTLingRecTime > 0f;
			if (isZTLingCounting)
			{
				RoleInfo.m_fZTLingRecTime -= 1f;
				bool isZTLingDone = RoleInfo.m_fZTLingRecTime <= 0f;
				if (isZTLingDone)
				{
					needRequest = true;
				}
			}
			// The role information window, if open, redraws its countdowns on every tick, whether
			// or not a timer ran out.
			UIRoleInformation uIRoleInformation = IGameUI<UIRoleInformation>.Instance(false);
			bool isInfoOpen = uIRoleInformation != null;
			if (isInfoOpen)
			{
				uIRoleInformation.refreshLeftTime();
			}
			bool sendRequest = needRequest;
			if (sendRequest)
			{
				CS_PlayerAutoInc cS_PlayerAutoInc = new CS_PlayerAutoInc();
				Network.Send(cS_PlayerAutoInc);
			}
		}
	}

	/// <summary>
	/// Applies a level-up. The old level is saved before the new one is written, so listeners can
	/// compare the two. The partner copy of the level is cast to byte.
	/// </summary>
	private static void OnPlayerLevelUp(GaldevioPacket p)
	{
		SC_LevelUp sC_LevelUp = new SC_LevelUp(p);
		RoleInfo.m_uOldLevel = (int)RoleInfo.m_uLevel;
		RoleInfo.m_uLevel = sC_LevelUp.level;
		RoleInfo.m_uLevelUPTime = sC_LevelUp.createtime;
		PostInfo.PostRoleInfo("LevelUpdate", RoleInfo.m_strGuid, RoleInfo.m_strName, RoleInfo.m_uLevel);
		JewelryStoreManage.m_leftAnMoTimesOld = JewelryStoreManage.m_leftAnMoTimes;
		RolePartner.PartnerItem rolePartner = RolePartner.GetRolePartner();
		bool hasRolePartner = rolePartner != null;
		if (hasRolePartner)
		{
			rolePartner.m_nLevel = (byte)RoleInfo.m_uLevel;
			EventManager.OnEvent(EventManager.EventType.PartnerChange);
		}
		bool isNotInBattle = !BattleManager.m_bOnBattle;
		if (isNotInBattle)
		{
			FubenSaodang fubenSaodang = IGameUI<FubenSaodang>.Instance(false);
			bool isSaodangOpen = fubenSaodang != null;
			if (isSaodangOpen)
			{
				// While the sweep window is open, the level-up window is put off until that
				// window's close callback runs. In battle it is not shown at all.
				fubenSaodang.m_pCloseCallback = delegate()
				{
					UILevelUp uILevelUp = IGameUI<UILevelUp>.Instance(true);
				};
			}
			else
			{
				UILevelUp uILevelUp = IGameUI<UILevelUp>.Instance(true);
			}
		}
		// Reaching level 2 resets the stored battle speed to 1 and saves the user data straight
		// away.
		bool isLevelTwo = RoleInfo.m_uLevel == 2u;
		if (isLevelTwo)
		{
			ConfigManager.m_UserData.m_nBattleSpeed = 1;
			ConfigManager.WriteUserData();
		}
		RoleDuplicate.UpdateGuideList();
		EventManager.OnEvent(EventManager.EventType.LevelUp);
	}

	/// <summary>
	/// Replaces VIP level, the config looked up for that level, and the three VIP progress
	/// counters. It then notifies the robot manager and raises both partner-change and VIP events.
	/// </summary>
	private static void OnPlayerVIPData(GaldevioPacket p)
	{
		SC_VipLevelAnsEnterGame sC_VipLevelAnsEnterGame = new SC_VipLevelAnsEnterGame(p);
		RoleInfo.m_uVipLevel = sC_VipLevelAnsEnterGame.level;
		RoleInfo.m_Vip = VipLevel.GetVipLevel(sC_VipLevelAnsEnterGame.level);
		RoleInfo.m_vipAllNum = sC_VipLevelAnsEnterGame.allnum;
		RoleInfo.m_vipCurNum = sC_VipLevelAnsEnterGame.curnum;
		RoleInfo.m_vipNextNum = sC_VipLevelAnsEnterGame.nextnum;
		RobotManager.OnPartnerChange();
		EventManager.OnEvent(EventManager.EventType.PartnerChange);
		EventManager.OnEvent(EventManager.EventType.VIP);
	}

	/// <summary>
	/// Full balance sync. Each entry's change field is taken as the new absolute value, not as a
	/// delta. Types not listed are ignored, and MoneyChange is raised once after the whole list has
	/// been applied.
	/// </summary>
	private static void OnPlayerMoney(GaldevioPacket p)
	{
		Debug.Log("SC_PlayerMoney data = new SC_PlayerMoney(p);");
		SC_PlayerMoney sC_PlayerMoney = new SC_PlayerMoney(p);
		foreach (stPlayerMoneyModify current in sC_PlayerMoney.list)
		{
			bool isMoney = current.mtype == 52u;
			if (isMoney)
			{
				RoleInfo.m_uMoney = (uint)current.change;
			}
			else
			{
				bool isDreamMoney = current.mtype == 59u;
				if (isDreamMoney)
				{
					RoleInfo.m_uDreamMoney = (uint)current.change;
				}
				else
				{
					bool isCanjuan = current.mtype == 58u;
					if (isCanjuan)
					{
						RoleInfo.m_uCanjuan = (uint)current.change;
					}
					else
					{
						bool isDiamond = current.mtype == 51u;
						if (isDiamond)
						{
							RoleInfo.m_uDiamond = (uint)current.change;
						}
						else
						{
							bool isJunGong = current.mtype == 60u;
							if (isJunGong)
							{
								RoleInfo.m_uJunGong = (uint)current.change;
							}
							else
							{
								bool isJuntuan = current.mtype == 57u;
								if (isJuntuan)
								{
									RoleInfo.m_uJuntuan = (uint)current.change;
								}
								else
								{
									bool isPrestige = current.mtype == 62u;
									if (isPrestige)
									{
										RoleInfo.m_uPrestige = (uint)current.change;
									}
									else
									{
										bool isYongMoney = current.mtype == 61u;
										if (isYongMoney)
										{
											RoleInfo.m_uYongMoney = (uint)current.change;
										}
										else
										{
											bool isTuangouJuan = current.mtype == 68u;
											if (isTuangouJuan)
											{
												RoleInfo.m_uTuangouJuan = (uint)current.change;
											}
											else
											{
												bool isTuangouJifen = current.mtype == 69u;
												if (isTuangouJifen)
												{
													RoleInfo.m_uTuangouJifen = (uint)current.change;
												}
												else
												{
													bool isZhanPai = current.mtype == 65u;
													if (isZhanPai)
													{
														RoleInfo.m_uZhanPai = (uint)current.change;
													}
													else
													{
														bool isVipExp = current.mtype == 66u;
														if (isVipExp)
														{
															RoleInfo.m_uVipExp = (uint)current.change;
														}
														else
														{
															bool isQLJH = current.mtype == 73u;
															if (isQLJH)
															{
																RoleInfo.m_uQLJH = (uint)current.change;
															}
															else
															{
																bool isXYMoney = current.mtype == 74u;
																if (isXYMoney)
																{
																	RoleInfo.m_uXYMoney = (uint)current.change;
																}
																else
																{
																	bool isPetShouHun = current.mtype == 70u;
																	if (isPetShouHun)
																	{
																		RoleInfo.m_uPetShouHun = (uint)current.change;
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		EventManager.OnEvent(EventManager.EventType.MoneyChange);
	}

	/// <summary>
	/// Adds a signed delta to a balance through int arithmetic and floors the result at zero.
	/// Example: 100 with change -150 gives -50, which is stored as 0.
	/// </summary>
	private static void ChangeMoney(ref uint uMoney, int change)
	{
		int money = (int)uMoney;
		money += change;
		money = Mathf.Max(0, money);
		uMoney = (uint)money;
	}

	/// <summary>
	/// Applies a single signed delta for one currency type through ChangeMoney, so balances never
	/// go below zero. An unknown type changes nothing, but MoneyChange is still raised.
	/// </summary>
	private static void OnPlayerMoneyChange(GaldevioPacket p)
	{
		string tipText = "";
		SC_PlayerMoneyModify sC_PlayerMoneyModify = new SC_PlayerMoneyModify(p);
		switch (sC_PlayerMoneyModify.mtype)
		{
		case 52u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uMoney, sC_PlayerMoneyModify.change);
			bool isMoneyGain = sC_PlayerMoneyModify.change > 0;
			if (isMoneyGain)
			{
				tipText = StringManager.GetString("GET_ITEM_TIPS") + ":" + StringManager.GetString("MONEY") + "x" + sC_PlayerMoneyModify.change;
			}
			break;
		case 59u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uDreamMoney, sC_PlayerMoneyModify.change);
			bool isDreamMoneyGain = sC_PlayerMoneyModify.change > 0;
			if (isDreamMoneyGain)
			{
				tipText = StringManager.GetString("GET_ITEM_TIPS") + ":" + StringManager.GetString("DREAMMONEY") + "x" + sC_PlayerMoneyModify.change;
			}
			break;
		case 60u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uJunGong, sC_PlayerMoneyModify.change);
			bool isJunGongGain = sC_PlayerMoneyModify.change > 0;
			if (isJunGongGain)
			{
				tipText = StringManager.GetString("GET_ITEM_TIPS") + ":" + StringManager.GetString("JUNGONG") + "x" + sC_PlayerMoneyModify.change;
			}
			break;
		case 58u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uCanjuan, sC_PlayerMoneyModify.change);
			bool isCanjuanGain = sC_PlayerMoneyModify.change > 0;
			if (isCanjuanGain)
			{
				tipText = StringManager.GetString("GET_ITEM_TIPS") + ":" + StringManager.GetString("CANJUAN") + "x" + sC_PlayerMoneyModify.change;
			}
			break;
		case 57u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uJuntuan, sC_PlayerMoneyModify.change);
			bool isJuntuanGain = sC_PlayerMoneyModify.change > 0;
			if (isJuntuanGain)
			{
				tipText = StringManager.GetString("GET_ITEM_TIPS") + ":" + StringManager.GetString("JUNTUANVALUE") + "x" + sC_PlayerMoneyModify.change;
			}
			break;
		case 51u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uDiamond, sC_PlayerMoneyModify.change);
			bool isDiamondGain = sC_PlayerMoneyModify.change > 0;
			if (isDiamondGain)
			{
				tipText = StringManager.GetString("GET_ITEM_TIPS") + ":" + StringManager.GetString("DIAMOND") + "x" + sC_PlayerMoneyModify.change;
			}
			break;
		case 62u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uPrestige, sC_PlayerMoneyModify.change);
			bool isPrestigeGain = sC_PlayerMoneyModify.change > 0;
			if (isPrestigeGain)
			{
				tipText = StringManager.GetString("GET_ITEM_TIPS") + ":" + StringManager.GetString("PRESTIGE") + "x" + sC_PlayerMoneyModify.change;
			}
			break;
		case 61u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uYongMoney, sC_PlayerMoneyModify.change);
			bool isYongMoneyGain = sC_PlayerMoneyModify.change > 0;
			if (isYongMoneyGain)
			{
				tipText = StringManager.GetString("GET_ITEM_TIPS") + ":" + StringManager.GetString("YONGMONEY") + "x" + sC_PlayerMoneyModify.change;
			}
			break;
		case 65u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uZhanPai, sC_PlayerMoneyModify.change);
			bool isZhanPaiGain = sC_PlayerMoneyModify.change > 0;
			if (isZhanPaiGain)
			{
				tipText = StringManager.GetString("GET_ITEM_TIPS") + ":" + StringManager.GetString("ZHANPAI") + "x" + sC_PlayerMoneyModify.change;
			}
			break;
		case 68u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uTuangouJuan, sC_PlayerMoneyModify.change);
			bool isTuangouJuanGain = sC_PlayerMoneyModify.change > 0;
			if (isTuangouJuanGain)
			{
				tipText = StringManager.GetString("GET_ITEM_TIPS") + ":" + StringManager.GetString("TUANGOUJUAN") + "x" + sC_PlayerMoneyModify.change;
			}
			break;
		case 69u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uTuangouJifen, sC_PlayerMoneyModify.change);
			bool isTuangouJifenGain = sC_PlayerMoneyModify.change > 0;
			if (isTuangouJifenGain)
			{
				tipText = StringManager.GetString("GET_ITEM_TIPS") + ":" + StringManager.GetString("TUANGOUJIFEN") + "x" + sC_PlayerMoneyModify.change;
			}
			break;
		// The VIP experience, type 73 and type 74 cases only adjust the balance.
		case 66u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uVipExp, sC_PlayerMoneyModify.change);
			break;
		case 70u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uPetShouHun, sC_PlayerMoneyModify.change);
			bool isShouHunGain = sC_PlayerMoneyModify.change > 0;
			if (isShouHunGain)
			{
				tipText = StringManager.GetString("GET_ITEM_TIPS") + ":" + StringManager.GetString("SHOUHUN") + "x" + sC_PlayerMoneyModify.change;
			}
			break;
		case 73u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uQLJH, sC_PlayerMoneyModify.change);
			break;
		case 74u:
			RoleInfo.ChangeMoney(ref RoleInfo.m_uXYMoney, sC_PlayerMoneyModify.change);
			break;
		}
		EventManager.OnEvent(EventManager.EventType.MoneyChange);
	}

	/// <summary>
	/// Stores the combat power value sent by the server and raises ZDLChange.
	/// </summary>
	private static void OnPlayerZDL(GaldevioPacket p)
	{
		SC_PartnerZDL sC_PartnerZDL = new SC_PartnerZDL(p);
		RoleInfo.m_uFight = sC_PartnerZDL.PartnerZDL;
		EventManager.OnEvent(EventManager.EventType.ZDLChange);
	}

	/// <summary>
	/// Maps the equipped dress id to a render id. If the role object exists, that id is forced onto
	/// its renderer and the renderer instance is rebuilt, so the model changes at once. The success
	/// tip appears only if the dress window is open.
	/// </summary>
	private static void OnUpdateRenderID(GaldevioPacket p)
	{
		SC_FormationUpDressPacket sC_FormationUpDressPacket = new SC_FormationUpDressPacket(p);
		RoleInfo.m_uRenderID = FashionDress.GetRenderId(sC_FormationUpDressPacket.dressid);
		bool hasRoleObject = ObjectManager.m_RoleObject != null;
		if (hasRoleObject)
		{
			ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer = RoleInfo.m_uRenderID;
			ObjectManager.m_RoleObject.m_ObjectRender.UpdateRenderInstance();
		}
		UIChangeFashionDress uIChangeFashionDress = IGameUI<UIChangeFashionDress>.Instance(false);
		bool isDressUIOpen = uIChangeFashionDress != null;
		if (isDressUIOpen)
		{
			uIChangeFashionDress.OnRefreshDressUI();
			TipsManage.ShowTips(StringManager.GetString("DRESS_CHANGESUCCESS"), 2f, false);
		}
	}

	/// <summary>
	/// Adds a newly gained fashion item at level 1. If an item with the same define id is already
	/// owned, the handler returns early and the list stays free of duplicates.
	/// </summary>
	private static void OnUpdateDressInfo(GaldevioPacket p)
	{
		SC_FormationAddDressPacket sC_FormationAddDressPacket = new SC_FormationAddDressPacket(p);
		uint dressid = sC_FormationAddDressPacket.dressid;
		for (int i = 0; i < RoleItem.m_ListShizhuangItem.Count; i++)
		{
			bool isOwned = RoleItem.m_ListShizhuangItem[i].m_Config.m_defineid == dressid;
			if (isOwned)
			{
				return;
			}
		}
		FashionDress.DressConfig dressData = FashionDress.GetDressData(dressid);
		RoleItem.ShizhuangItem shizhuangItem = new RoleItem.ShizhuangItem();
		shizhuangItem.m_Config = dressData;
		shizhuangItem.m_level = 1u;
		RoleItem.m_ListShizhuangItem.Add(shizhuangItem);
		UIChangeFashionDress uIChangeFashionDress = IGameUI<UIChangeFashionDress>.Instance(false);
		bool isDressUIOpen = uIChangeFashionDress != null;
		if (isDressUIOpen)
		{
			uIChangeFashionDress.OnRefreshDressUI();
		}
	}

	/// <summary>
	/// Applies server counts and recovery times for energy, strength, expedition tokens and
	/// experience. Replacing a recovery time restarts the countdown in calculateLeftTime.
	/// </summary>
	private static void OnPlayerAutoInc(GaldevioPacket p)
	{
		SC_PlayerAutoInc sC_PlayerAutoInc = new SC_PlayerAutoInc(p);
		foreach (AutoIncValue current in sC_PlayerAutoInc.AutoIncList)
		{
			PartnerAutoInc.EAutoIncType oritype = (PartnerAutoInc.EAutoIncType)current.oritype;
			bool isEnergy = oritype == PartnerAutoInc.EAutoIncType.eEnergy;
			if (isEnergy)
			{
				// On the first packet, the old value is set to the new count. After that it holds
				// the previous count. Example: first packet 30 gives old 30 and current 30; a
				// later packet with 25 gives old 30 and current 25.
				RoleInfo.m_uOldEnergy = (int)((RoleInfo.m_uOldEnergy == -1) ? current.curcount : RoleInfo.m_uEnergy);
				RoleInfo.m_uEnergy = current.curcount;
				RoleInfo.m_fEnergyRecTime = current.recovertime;
			}
			else
			{
				bool isStrength = oritype == PartnerAutoInc.EAutoIncType.eStrength;
				if (isStrength)
				{
					RoleInfo.m_uOldStrength = (int)((RoleInfo.m_uOldStrength == -1) ? current.curcount : RoleInfo.m_uStrength);
					RoleInfo.m_uStrength = current.curcount;
					RoleInfo.m_fStrengthRecTime = current.recovertime;
				}
				else
				{
					bool isExpedition = oritype == PartnerAutoInc.EAutoIncType.eExpedition;
					if (isExpedition)
					{
						RoleInfo.m_fZTLingRecTime = current.recovertime;
						RoleInfo.m_uZTLing = current.curcount;
					}
					else
					{
						bool isExp = oritype == PartnerAutoInc.EAutoIncType.eExp;
						if (isExp)
						{
							RoleInfo.m_uExp = current.curcount;
						}
					}
				}
			}
		}
		EventManager.OnEvent(EventManager.EventType.EnergyChange);
		FubenFight fubenFight = IGameUI<FubenFight>.Instance(false);
		bool isFubenFightOpen = fubenFight != null;
		if (isFubenFightOpen)
		{
			fubenFight.RefreshPage();
		}
	}

	/// <summary>
	/// Replaces each reward and claim list with the one from the packet, then redraws the award
	/// window if it is open.
	/// </summary>
	private static void OnUpdatePlayerComTabel(GaldevioPacket p)
	{
		SC_PlayerComTable sC_PlayerComTable = new SC_PlayerComTable(p);
		RoleInfo.m_mu_gxget = sC_PlayerComTable.mu_gxget;
		RoleInfo.m_pray_boxget = sC_PlayerComTable.pray_boxget;
		RoleInfo.m_fundbacklist = sC_PlayerComTable.fundbacklist;
		RoleInfo.m_fundrewardlist = sC_PlayerComTable.fundrewardlist;
		RoleInfo.m_boss_ryrewards = sC_PlayerComTable.mboss_ryrewards;
		RoleInfo.m_boss_jsrewards = sC_PlayerComTable.mboss_jsrewards;
		RoleInfo.m_fac_tgjl = sC_PlayerComTable.fac_tgjl;
		UIAnimalsInComingAwards uIAnimalsInComingAwards = IGameUI<UIAnimalsInComingAwards>.Instance(false);
		bool isAwardsUIOpen = uIAnimalsInComingAwards != null;
		if (isAwardsUIOpen)
		{
			uIAnimalsInComingAwards.showAwardListInfo(false);
		}
	}

	/// <summary>
	/// Merges entries into m_ComDatalist by dpos. For an existing position only dnumber is
	/// overwritten, and its dstr stays as it was. Positions not seen before are appended. The inner
	/// loop does not stop at the first match, so every entry with that dpos is updated.
	/// </summary>
	private static void OnUpdatePlayerComData(GaldevioPacket p)
	{
		SC_PlayerComData sC_PlayerComData = new SC_PlayerComData(p);
		foreach (OneComData current in sC_PlayerComData.datalist)
		{
			bool isFound = false;
			for (int i = 0; i < RoleInfo.m_ComDatalist.Count; i++)
			{
				bool isSamePos = RoleInfo.m_ComDatalist[i].dpos == current.dpos;
				if (isSamePos)
				{
					isFound = true;
					RoleInfo.m_ComDatalist[i].dnumber = current.dnumber;
				}
			}
			bool isNew = !isFound;
			if (isNew)
			{
				OneComData oneComData = new OneComData();
				oneComData = current;
				RoleInfo.m_ComDatalist.Add(oneComData);
			}
			// Position 1002 carries a server second count in dstr. Convert.ToInt64 throws if the
			// text is not numeric. Example: local 1000 s and server 990 s give a deviation of 10.
			bool isServerTime = current.dpos == 1002u;
			if (isServerTime)
			{
				DateTime now = DateTime.Now;
				TimeSpan value = new TimeSpan(now.Ticks);
				long value2 = Convert.ToInt64(current.dstr);
				RoleInfo.m_serveDeviation = (long)value.TotalSeconds - value2;
			}
		}
	}

	/// <summary>
	/// Linear search by enum value against dpos. It returns the first match, or null if the
	/// position has not been received.
	/// </summary>
	internal static OneComData getOneComDataByType(CommonEnum.COMDATA_ENUM type)
	{
		for (int i = 0; i < RoleInfo.m_ComDatalist.Count; i++)
		{
			bool isMatch = (uint)type == RoleInfo.m_ComDatalist[i].dpos;
			if (isMatch)
			{
				return RoleInfo.m_ComDatalist[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Local seconds since the DateTime epoch, truncated to a whole number, minus m_serveDeviation.
	/// Before position 1002 arrives, the result is plain local seconds.
	/// </summary>
	internal static double getServerTimeNow()
	{
		DateTime now = DateTime.Now;
		TimeSpan timeSpan = new TimeSpan(now.Ticks);
		return (long)timeSpan.TotalSeconds - RoleInfo.m_serveDeviation;
	}

	internal static DateTime getServerDateTimeNow()
	{
		TimeSpan serverTimeSpanNow = RoleInfo.getServerTimeSpanNow();
		DateTime result = new DateTime(serverTimeSpanNow.Ticks);
		return result;
	}

	/// <summary>
	/// When both the serverdate and servertime entries exist, it parses the serverdate text as a
	/// date and adds the seconds elapsed since the servertime stamp. Example: stamp 1000 and
	/// getServerTimeNow 1060 add 60 seconds. Otherwise it falls back to local now. DateTime.Parse
	/// throws on text it cannot read.
	/// </summary>
	internal static TimeSpan getServerTimeSpanNow()
	{
		DateTime now = DateTime.Now;
		TimeSpan timeSpan = new TimeSpan(now.Ticks);
		OneComData oneComDataByType = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.serverdate);
		double elapsedSeconds = 0.0;
		OneComData oneComDataByType2 = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.servertime);
		bool hasServerTime = oneComDataByType != null && oneComDataByType2 != null;
		TimeSpan timeSpan2;
		if (hasServerTime)
		{
			timeSpan = new TimeSpan(DateTime.Parse(oneComDataByType.dstr).Ticks);
			elapsedSeconds = RoleInfo.getServerTimeNow() - Convert.ToDouble(oneComDataByType2.dstr);
			TimeSpan timeSpan3 = TimeSpan.FromSeconds(timeSpan.TotalSeconds + elapsedSeconds);
			timeSpan2 = timeSpan3;
		}
		else
		{
			timeSpan2 = timeSpan;
		}
		return timeSpan2;
	}

	internal static DateTime getServerTimeDateTime(double time)
	{
		TimeSpan serverTimeSpan = RoleInfo.getServerTimeSpan(time);
		DateTime result = new DateTime(serverTimeSpan.Ticks);
		return result;
	}

	/// <summary>
	/// Converts a server second stamp into a span by going back from the serverdate by (servertime
	/// - time). Example: servertime 1000 and time 940 give 60 seconds before serverdate. Without
	/// both entries it returns local now and ignores time.
	/// </summary>
	internal static TimeSpan getServerTimeSpan(double time)
	{
		DateTime now = DateTime.Now;
		TimeSpan timeSpan = new TimeSpan(now.Ticks);
		OneComData oneComDataByType = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.serverdate);
		double backSeconds = 0.0;
		OneComData oneComDataByType2 = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.servertime);
		bool hasServerTime = oneComDataByType != null && oneComDataByType2 != null;
		TimeSpan timeSpan2;
		if (hasServerTime)
		{
			timeSpan = new TimeSpan(DateTime.Parse(oneComDataByType.dstr).Ticks);
			backSeconds = Convert.ToDouble(oneComDataByType2.dstr) - Convert.ToDouble(time);
			TimeSpan timeSpan3 = TimeSpan.FromSeconds(timeSpan.TotalSeconds - backSeconds);
			timeSpan2 = timeSpan3;
		}
		else
		{
			timeSpan2 = timeSpan;
		}
		return timeSpan2;
	}

	/// <summary>
	/// Builds coloured text for how long ago a player went offline, with 0 meaning online. It uses
	/// the largest unit that is non-zero: years, then months, days, hours, minutes, and otherwise
	/// the "just ago" text for under one minute.
	/// </summary>
	internal static string GetLeaveTime(uint offTime)
	{
		string leaveText = "#c33ff00" + StringManager.GetString("FRIEND_ONLINE") + "#C";
		bool isOffline = offTime != 0u;
		if (isOffline)
		{
			double serverTimeNow = RoleInfo.getServerTimeNow();
			TimeSpan timeSpan = TimeSpan.FromSeconds(serverTimeNow - offTime);
			bool hasDays = timeSpan.Days > 0;
			if (hasDays)
			{
				// Years and months are rough counts of 365 and 30 days. Example: 400 days shows 1
				// year, 45 days shows 1 month, and 20 days shows 20 days.
				int years = timeSpan.Days / 365;
				int months = timeSpan.Days / 30;
				bool hasYears = years > 0;
				if (hasYears)
				{
					leaveText = "#cff3300" + string.Format(StringManager.GetString("FRIEND_LEAVE_TIME_YEAR"), years) + "#C";
				}
				else
				{
					bool hasMonths = months > 0;
					if (hasMonths)
					{
						leaveText = "#cff3300" + string.Format(StringManager.GetString("FRIEND_LEAVE_TIME_MON"), months) + "#C";
					}
					else
					{
						leaveText = "#cff3300" + string.Format(StringManager.GetString("FRIEND_LEAVE_TIME_DAY"), timeSpan.Days) + "#C";
					}
				}
			}
			else
			{
				bool hasHours = timeSpan.Hours > 0;
				if (hasHours)
				{
					leaveText = "#cff3300" + string.Format(StringManager.GetString("FRIEND_LEAVE_TIME_HOUR"), timeSpan.Hours) + "#C";
				}
				else
				{
					bool hasMinutes = timeSpan.Minutes > 0;
					if (hasMinutes)
					{
						leaveText = "#cff3300" + string.Format(StringManager.GetString("FRIEND_LEAVE_TIME_MIN"), timeSpan.Minutes) + "#C";
					}
					else
					{
						leaveText = "#c1ae6e6" + StringManager.GetString("MAIL_JUST_AGO") + "#C";
					}
				}
			}
		}
		return leaveText;
	}

	/// <summary>
	/// Reads the current balance that matches a reward type. Only commodity uses uID, to count an
	/// item in the inventory. Any type not listed returns 0.
	/// </summary>
	internal static uint GetMoneyCount(RewardManager.ERewardType type, uint uID = 0u)
	{
		uint result = 0u;
		RewardManager.ERewardType eRewardType = type;
		switch (eRewardType)
		{
		case RewardManager.ERewardType.commodity:
			result = RoleItem.GetPlayerCommodityCount(uID);
			break;
		case RewardManager.ERewardType.exp:
			result = RoleInfo.m_uExp;
			break;
		case RewardManager.ERewardType.unbind:
			result = RoleInfo.m_uDiamond;
			break;
		case RewardManager.ERewardType.bind:
			result = RoleInfo.m_uMoney;
			break;
		case RewardManager.ERewardType.jtgx:
			result = RoleInfo.m_uJuntuan;
			break;
		case RewardManager.ERewardType.sh:
			result = RoleInfo.m_uCanjuan;
			break;
		case RewardManager.ERewardType.sw:
			result = RoleInfo.m_uDreamMoney;
			break;
		case RewardManager.ERewardType.zg:
			result = RoleInfo.m_uJunGong;
			break;
		case RewardManager.ERewardType.jh:
			result = RoleInfo.m_uYongMoney;
			break;
		case RewardManager.ERewardType.wm:
			result = RoleInfo.m_uPrestige;
			break;
		case RewardManager.ERewardType.xjzp:
			result = RoleInfo.m_uZhanPai;
			break;
		case RewardManager.ERewardType.qljh:
			result = RoleInfo.m_uQLJH;
			break;
		case RewardManager.ERewardType.xyhb:
			result = RoleInfo.m_uXYMoney;
			break;
		}
		return result;
	}

	/// <summary>
	/// Handles the rename reply. Error code 0 stores the new name, refreshes the info window, the
	/// main head and the name above the role object, and shows a success tip. The server message
	/// tip is shown in every case, so a success shows two tips.
	/// </summary>
	private static void OnModifyPlayerName(GaldevioPacket p)
	{
		SC_Modify_PlayerName sC_Modify_PlayerName = new SC_Modify_PlayerName(p);
		bool hasPacket = sC_Modify_PlayerName != null;
		if (hasPacket)
		{
			uint errorcode = sC_Modify_PlayerName.errorcode;
			if (errorcode == 0u)
			{
				TipsManage.ShowTips(StringManager.GetString("CHANGENAME_0"), 2f, false);
				RoleInfo.m_strName = sC_Modify_PlayerName.name;
				UIRoleInformation uIRoleInformation = IGameUI<UIRoleInformation>.Instance(false);
				bool isInfoOpen = uIRoleInformation != null;
				if (isInfoOpen)
				{
					uIRoleInformation.RefreshRoleName();
				}
				MainHead mainHead = IGameUI<MainHead>.Instance(false);
				bool hasMainHead = mainHead != null;
				if (hasMainHead)
				{
					mainHead.OnChange();
				}
				bool hasNameRender = ObjectManager.m_RoleObject != null && ObjectManager.m_RoleObject.m_NameRender != null;
				if (hasNameRender)
				{
					ObjectManager.m_RoleObject.m_strObjectName = RoleInfo.m_strName;
					ObjectManager.m_RoleObject.m_NameRender.UpdataeVipAndChengHao();
				}
			}
			TipsManage.ShowTips(sC_Modify_PlayerName.msg, 2f, false);
		}
	}

	/// <summary>
	/// Stores the dress define id and level exactly as sent, without touching the render or the
	/// item list.
	/// </summary>
	private static void OnPlayerDressInfo(GaldevioPacket p)
	{
		SC_Dress_UpdateId sC_Dress_UpdateId = new SC_Dress_UpdateId(p);
		RoleInfo.m_nDressID = sC_Dress_UpdateId.defineid;
		RoleInfo.m_nDressLevel = sC_Dress_UpdateId.level;
	}
}
