/// <summary>
/// The guild member screen names the member packets through this class; they are the same
/// packets (same ids and fields) as the top-level ones.
/// </summary>
internal class MsgCommon
{
	internal class CS_FactionDelete : global::CS_FactionDelete
	{
	}

	internal class CS_FactionOperateMem : global::CS_FactionOperateMem
	{
	}

	internal class CS_FactionTanhe : global::CS_FactionTanhe
	{
	}
}
