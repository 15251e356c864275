/// <summary>
/// Battle array (阵法) message ids, the same numbers as the packets in NetworkMessage.cs
/// (SC_ZFList 0x2400 ... SC_UpLevelZFRet 0x2406).
/// </summary>
enum EGameMessage
{
	SC_ZF_LIST = 0x2400,
	CS_ACTIVATE = 0x2401,
	SC_ACTIVATE_RET = 0x2402,
	CS_USEONEZF = 0x2403,
	SC_USEONEZF_RET = 0x2404,
	CS_UPLEVELZF = 0x2405,
	SC_UPLEVELZF_RET = 0x2406,
}
