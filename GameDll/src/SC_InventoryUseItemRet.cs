using System.Collections.Generic;

/// <summary>
/// Packet holding a one-byte error code and a list of received rewards. It is written as the byte,
/// a uint count, then each reward in order, and Deserialize mirrors this. Both constructors pass
/// 6156 to the base.
/// </summary>
class SC_InventoryUseItemRet : ISerializePacket
{
	internal byte 				errorcode	= 0; 				// 0 成功
	internal List<OneInvReward> getlist		= new List<OneInvReward>(); 	//获得的一系列物品
	
	internal SC_InventoryUseItemRet()	:base(6156)
	{}
	internal SC_InventoryUseItemRet(GaldevioPacket r)	:base(6156)
	{
		Deserialize(r);
	}
	
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(errorcode);
		// The reward count is written even when it is 0, so the reader always finds a count after
		// the error code.
		uint getlistLen = (uint)getlist.Count;
		w.Write(getlistLen);
		foreach(OneInvReward tmpVal in getlist)
		{
			tmpVal.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		errorcode = r.ReadByte();
		uint uigetlistSize , uigetlistIndex;
		uigetlistSize = r.ReadUInt();
		// Reads as many rewards as the count says and appends each one to getlist.
		for (uigetlistIndex=0; uigetlistIndex<uigetlistSize;uigetlistIndex++)
		{
			OneInvReward tmpVal = new OneInvReward();
			tmpVal.Deserialize(r);
			getlist.Add(tmpVal);
		}
	}
}
