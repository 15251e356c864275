/// <summary>
/// Ids of the messages whose packet classes name them in upper case. The city ones are the
/// City_GaldevioPackt member of the same message (768 up; ONEKEYGETRECOURCEBACKGIFT is
/// OneKeyGiveRecourceBackGift there); the others are the Dup and FabaoMulct replies that
/// WaidiruqinManage and EnergyManage register for.
/// </summary>
internal enum MessageID
{
	/// <summary>
	/// Each member takes its value from the City_GaldevioPackt constant named beside it, so the
	/// trailing number is only a note: if a constant changes, the member follows it and the note
	/// goes stale. By those notes the city block runs without gaps from 813 to 863, one member per
	/// value.
	/// </summary>
	SC_PARTNERZDL = City_GaldevioPackt.City_SC_PartnerZDL,	// 813
	SC_CHANGEGUIDEDATA = City_GaldevioPackt.City_SC_ChangeGuideData,	// 814
	SC_STORYTASKID = City_GaldevioPackt.City_SC_StoryTaskId,	// 815
	CS_STORYTASKCOMPLETE = City_GaldevioPackt.City_CS_StoryTaskComplete,	// 816
	SC_NPC = City_GaldevioPackt.City_SC_NPC,	// 817
	SC_CLEANTMEXP = City_GaldevioPackt.City_SC_CleanTmexp,	// 818
	SC_FORBIDLOGIN = City_GaldevioPackt.City_SC_ForbidLogin,	// 819
	CS_BKCHANGE = City_GaldevioPackt.City_CS_BKChange,	// 820
	SC_BKCHANGERET = City_GaldevioPackt.City_SC_BKChangeRet,	// 821
	SC_ZDLTOP10 = City_GaldevioPackt.City_SC_ZDLTop10,	// 822
	SC_CHARGEOK = City_GaldevioPackt.City_SC_ChargeOk,	// 823
	SC_CHARGEANS = City_GaldevioPackt.City_SC_ChargeAns,	// 824
	SC_SERVERSWITCH = City_GaldevioPackt.City_SC_ServerSwitch,	// 825
	CS_LEVELREWARD = City_GaldevioPackt.City_CS_LevelReward,	// 826
	SC_LEVELREWARD = City_GaldevioPackt.City_SC_LevelReward,	// 827
	SC_STUDYTASKINFO = City_GaldevioPackt.City_SC_StudyTaskInfo,	// 828
	CS_STUDYTASKCOMPLETE = City_GaldevioPackt.City_CS_StudyTaskComplete,	// 829
	SC_STUDYTASKCOMPLETE = City_GaldevioPackt.City_SC_StudyTaskComplete,	// 830
	/// <summary>
	/// C# accepts two enum members with equal values, so if two of the packet constants ever
	/// coincided this would still compile, and Enum.ToString on that value could return either
	/// name.
	/// </summary>
	CS_APPLYZDLLIST = City_GaldevioPackt.City_CS_ApplyZDLList,	// 831
	SC_APPLYZDLLIST = City_GaldevioPackt.City_SC_ApplyZDLList,	// 832
	SC_ONLINEGIFTTIME = City_GaldevioPackt.City_SC_OnlineGiftTime,	// 833
	CS_ONLINEGIFTGET = City_GaldevioPackt.City_CS_OnlineGiftGet,	// 834
	SC_ONLINEGIFTGETRET = City_GaldevioPackt.City_SC_OnlineGiftGetRet,	// 835
	/// <summary>
	/// SC_OFFLINEEXP and MSG_TYPE.SERVER_BAG_OFFLINEEXP come from the same constant, so both name
	/// message 836.
	/// </summary>
	SC_OFFLINEEXP = City_GaldevioPackt.City_SC_OfflineExp,	// 836
	CS_OFFLINEEXPEXCHANGE = City_GaldevioPackt.City_CS_OfflineExpExChange,	// 837
	/// <summary>
	/// SC_OFFLINEEXPEXCHANGERET and MSG_TYPE.SERVER_BAG_ExP share one constant as well, so both
	/// name message 838.
	/// </summary>
	SC_OFFLINEEXPEXCHANGERET = City_GaldevioPackt.City_SC_OfflineExpExChangeRet,	// 838
	SC_FIVESTAR_PINGJIARET = City_GaldevioPackt.City_SC_FiveStar_PingJiaRet,	// 839
	CS_FIVESTAR_PINJIA_OK = City_GaldevioPackt.City_CS_FiveStar_PinJia_Ok,	// 840
	SC_MODOULEOPENSTATUE = City_GaldevioPackt.City_SC_ModouleOpenStatue,	// 841
	CS_SKIPALLGUID = City_GaldevioPackt.City_CS_SkipAllGuid,	// 842
	CS_ONEKEYGETEMAILITEM = City_GaldevioPackt.City_CS_OneKeyGetEmailItem,	// 843
	SC_ONEKEYGETEMAILITEM = City_GaldevioPackt.City_SC_OneKeyGetEmailItem,	// 844
	CS_ONEKEYDELEMAIL = City_GaldevioPackt.City_CS_OneKeyDelEmail,	// 845
	SC_ONEKEYDELEMAILITEM = City_GaldevioPackt.City_SC_OneKeyDelEmailItem,	// 846
	CS_GETPLAYERLEVELUPGIGT = City_GaldevioPackt.City_CS_GetPlayerLevelUpGigt,	// 847
	SC_GETPLAYERLEVELUPGIGTRET = City_GaldevioPackt.City_SC_GetPlayerLevelUpGigtRet,	// 848
	SC_SENDPLAYERLEVELUPGIGT = City_GaldevioPackt.City_SC_SendPlayerLevelUpGigt,	// 849
	SC_NEWONLINEGIFTINFO = City_GaldevioPackt.City_SC_NewOnlineGiftinfo,	// 850
	CS_NEWONLINEGIFTGET = City_GaldevioPackt.City_CS_NewOnlineGiftGet,	// 851
	SC_NEWONLINEGIFTTIMERET = City_GaldevioPackt.City_SC_NewOnlineGiftTimeRet,	// 852
	SC_ENCCENTERONEKEYGETENCOK = City_GaldevioPackt.City_SC_EncCenterOneKeyGetEncOK,	// 853
	CS_GETZIYUANBACKGIFT = City_GaldevioPackt.City_CS_GetZiYuanBackGift,	// 854
	SC_GETZIYUANBACKGIFTRET = City_GaldevioPackt.City_SC_GetZiYuanBackGiftRet,	// 855
	CS_ONEKEYGETRECOURCEBACKGIFT = City_GaldevioPackt.City_CS_OneKeyGiveRecourceBackGift,	// 856
	SC_ONEKEYGETRECOURCEBACKGIFTRET = City_GaldevioPackt.City_SC_OneKeyGiveRecourceBackGiftRet,	// 857
	SC_ZIYUANBACKRET = City_GaldevioPackt.City_SC_ZiYuanBackRet,	// 858
	SC_SENDIVCODEDATA = City_GaldevioPackt.City_SC_SendIvCodeData,	// 859
	CS_TRYBOUNDIVCODE = City_GaldevioPackt.City_CS_TryBoundIvCode,	// 860
	SC_TRYBOUNDIVCODERET = City_GaldevioPackt.City_SC_TryBoundIvCodeRet,	// 861
	CS_GETBOUNDIVCODEGIFT = City_GaldevioPackt.City_CS_GetBoundIvCodeGift,	// 862
	SC_GETBOUNDIVCODEGIFTRET = City_GaldevioPackt.City_SC_GetBoundIvCodeGiftRet,	// 863

	/// <summary>
	/// The Dup members skip 1563: FOEINVASIONDATA is 1562 and CHALLENGEFOERET is 1564. No member
	/// has the value 1563, so casting that value to MessageID gives an unnamed value.
	/// </summary>
	FOEINVASIONDATA = Dup_GaldevioPackt.Dup_SC_FoeInvasionData,	// 1562
	CHALLENGEFOERET = Dup_GaldevioPackt.Dup_SC_ChallengeFoeRet,	// 1564

	/// <summary>
	/// These three take consecutive FabaoMulct constants, 5387 to 5389. A member's id comes only
	/// from the constant on the right, never from its own name.
	/// </summary>
	EETYP_CSChallengeGetEnc = FabaoMulct_GaldevioPackt.FabaoMulct_SC_FabaoMulctGetRewardRet,	// 5387
	EETYP_CSChallengeInfoEnc = FabaoMulct_GaldevioPackt.FabaoMulct_SC_FabaoMulctInfo,	// 5388
	EETYP_CSChallengeUpdateEnc = FabaoMulct_GaldevioPackt.FabaoMulct_SC_FabaoMulctUpdate,	// 5389
}
