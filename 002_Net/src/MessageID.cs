/// <summary>
/// Ids of the messages whose packet classes name them in upper case. The city ones are the
/// City_GaldevioPackt member of the same message (768 up; ONEKEYGETRECOURCEBACKGIFT is
/// OneKeyGiveRecourceBackGift there); the others are the Dup and FabaoMulct replies that
/// WaidiruqinManage and EnergyManage register for.
/// </summary>
internal enum MessageID
{
	SC_PARTNERZDL = (int)City_GaldevioPackt.City_SC_PartnerZDL,	// 813
	SC_CHANGEGUIDEDATA = (int)City_GaldevioPackt.City_SC_ChangeGuideData,	// 814
	SC_STORYTASKID = (int)City_GaldevioPackt.City_SC_StoryTaskId,	// 815
	CS_STORYTASKCOMPLETE = (int)City_GaldevioPackt.City_CS_StoryTaskComplete,	// 816
	SC_NPC = (int)City_GaldevioPackt.City_SC_NPC,	// 817
	SC_CLEANTMEXP = (int)City_GaldevioPackt.City_SC_CleanTmexp,	// 818
	SC_FORBIDLOGIN = (int)City_GaldevioPackt.City_SC_ForbidLogin,	// 819
	CS_BKCHANGE = (int)City_GaldevioPackt.City_CS_BKChange,	// 820
	SC_BKCHANGERET = (int)City_GaldevioPackt.City_SC_BKChangeRet,	// 821
	SC_ZDLTOP10 = (int)City_GaldevioPackt.City_SC_ZDLTop10,	// 822
	SC_CHARGEOK = (int)City_GaldevioPackt.City_SC_ChargeOk,	// 823
	SC_CHARGEANS = (int)City_GaldevioPackt.City_SC_ChargeAns,	// 824
	SC_SERVERSWITCH = (int)City_GaldevioPackt.City_SC_ServerSwitch,	// 825
	CS_LEVELREWARD = (int)City_GaldevioPackt.City_CS_LevelReward,	// 826
	SC_LEVELREWARD = (int)City_GaldevioPackt.City_SC_LevelReward,	// 827
	SC_STUDYTASKINFO = (int)City_GaldevioPackt.City_SC_StudyTaskInfo,	// 828
	CS_STUDYTASKCOMPLETE = (int)City_GaldevioPackt.City_CS_StudyTaskComplete,	// 829
	SC_STUDYTASKCOMPLETE = (int)City_GaldevioPackt.City_SC_StudyTaskComplete,	// 830
	CS_APPLYZDLLIST = (int)City_GaldevioPackt.City_CS_ApplyZDLList,	// 831
	SC_APPLYZDLLIST = (int)City_GaldevioPackt.City_SC_ApplyZDLList,	// 832
	SC_ONLINEGIFTTIME = (int)City_GaldevioPackt.City_SC_OnlineGiftTime,	// 833
	CS_ONLINEGIFTGET = (int)City_GaldevioPackt.City_CS_OnlineGiftGet,	// 834
	SC_ONLINEGIFTGETRET = (int)City_GaldevioPackt.City_SC_OnlineGiftGetRet,	// 835
	SC_OFFLINEEXP = (int)City_GaldevioPackt.City_SC_OfflineExp,	// 836
	CS_OFFLINEEXPEXCHANGE = (int)City_GaldevioPackt.City_CS_OfflineExpExChange,	// 837
	SC_OFFLINEEXPEXCHANGERET = (int)City_GaldevioPackt.City_SC_OfflineExpExChangeRet,	// 838
	SC_FIVESTAR_PINGJIARET = (int)City_GaldevioPackt.City_SC_FiveStar_PingJiaRet,	// 839
	CS_FIVESTAR_PINJIA_OK = (int)City_GaldevioPackt.City_CS_FiveStar_PinJia_Ok,	// 840
	SC_MODOULEOPENSTATUE = (int)City_GaldevioPackt.City_SC_ModouleOpenStatue,	// 841
	CS_SKIPALLGUID = (int)City_GaldevioPackt.City_CS_SkipAllGuid,	// 842
	CS_ONEKEYGETEMAILITEM = (int)City_GaldevioPackt.City_CS_OneKeyGetEmailItem,	// 843
	SC_ONEKEYGETEMAILITEM = (int)City_GaldevioPackt.City_SC_OneKeyGetEmailItem,	// 844
	CS_ONEKEYDELEMAIL = (int)City_GaldevioPackt.City_CS_OneKeyDelEmail,	// 845
	SC_ONEKEYDELEMAILITEM = (int)City_GaldevioPackt.City_SC_OneKeyDelEmailItem,	// 846
	CS_GETPLAYERLEVELUPGIGT = (int)City_GaldevioPackt.City_CS_GetPlayerLevelUpGigt,	// 847
	SC_GETPLAYERLEVELUPGIGTRET = (int)City_GaldevioPackt.City_SC_GetPlayerLevelUpGigtRet,	// 848
	SC_SENDPLAYERLEVELUPGIGT = (int)City_GaldevioPackt.City_SC_SendPlayerLevelUpGigt,	// 849
	SC_NEWONLINEGIFTINFO = (int)City_GaldevioPackt.City_SC_NewOnlineGiftinfo,	// 850
	CS_NEWONLINEGIFTGET = (int)City_GaldevioPackt.City_CS_NewOnlineGiftGet,	// 851
	SC_NEWONLINEGIFTTIMERET = (int)City_GaldevioPackt.City_SC_NewOnlineGiftTimeRet,	// 852
	SC_ENCCENTERONEKEYGETENCOK = (int)City_GaldevioPackt.City_SC_EncCenterOneKeyGetEncOK,	// 853
	CS_GETZIYUANBACKGIFT = (int)City_GaldevioPackt.City_CS_GetZiYuanBackGift,	// 854
	SC_GETZIYUANBACKGIFTRET = (int)City_GaldevioPackt.City_SC_GetZiYuanBackGiftRet,	// 855
	CS_ONEKEYGETRECOURCEBACKGIFT = (int)City_GaldevioPackt.City_CS_OneKeyGiveRecourceBackGift,	// 856
	SC_ONEKEYGETRECOURCEBACKGIFTRET = (int)City_GaldevioPackt.City_SC_OneKeyGiveRecourceBackGiftRet,	// 857
	SC_ZIYUANBACKRET = (int)City_GaldevioPackt.City_SC_ZiYuanBackRet,	// 858
	SC_SENDIVCODEDATA = (int)City_GaldevioPackt.City_SC_SendIvCodeData,	// 859
	CS_TRYBOUNDIVCODE = (int)City_GaldevioPackt.City_CS_TryBoundIvCode,	// 860
	SC_TRYBOUNDIVCODERET = (int)City_GaldevioPackt.City_SC_TryBoundIvCodeRet,	// 861
	CS_GETBOUNDIVCODEGIFT = (int)City_GaldevioPackt.City_CS_GetBoundIvCodeGift,	// 862
	SC_GETBOUNDIVCODEGIFTRET = (int)City_GaldevioPackt.City_SC_GetBoundIvCodeGiftRet,	// 863

	FOEINVASIONDATA = (int)Dup_GaldevioPackt.Dup_SC_FoeInvasionData,	// 1562
	CHALLENGEFOERET = (int)Dup_GaldevioPackt.Dup_SC_ChallengeFoeRet,	// 1564

	EETYP_CSChallengeGetEnc = (int)FabaoMulct_GaldevioPackt.FabaoMulct_SC_FabaoMulctGetRewardRet,	// 5387
	EETYP_CSChallengeInfoEnc = (int)FabaoMulct_GaldevioPackt.FabaoMulct_SC_FabaoMulctInfo,	// 5388
	EETYP_CSChallengeUpdateEnc = (int)FabaoMulct_GaldevioPackt.FabaoMulct_SC_FabaoMulctUpdate,	// 5389
}
