/*
 * Defines the wire layout of a set of game messages. Each class passes a fixed numeric message id
 * to the ISerializePacket base and mirrors its fields through Serialize and Deserialize on a
 * GaldevioPacket. To send, code fills the fields and calls Serialize. To receive, code uses the
 * constructor that takes a packet, which runs Deserialize at once. The stream carries no field
 * names, so Serialize and Deserialize must visit the same fields in the same order with the same
 * types. Every list travels as a uint count followed by that many elements. Ids run 1808–1839 and
 * then 8192–8210, and many CS_ requests have an SC_ reply whose id is one higher.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Message 1808 carries seven independent lists back to back, each as a uint count followed by its
/// elements. The first four lists use uint elements and the last three use byte elements, so moving
/// a list between those groups changes the element overload used on the wire.
/// </summary>
internal class SC_PlayerComTable : ISerializePacket
{
	/// <summary>
	/// The parameterless constructor builds an outgoing message. The packet constructor parses
	/// immediately and reads sequentially, so the reader must be positioned at the start of this
	/// message's body.
	/// </summary>
	internal SC_PlayerComTable() : base(1808){}
	internal SC_PlayerComTable(GaldevioPacket r):base(1808){Deserialize(r);}
	internal List<uint> mu_gxget = new List<uint>();
	internal List<uint> pray_boxget = new List<uint>();
    internal List<uint> fundbacklist = new List<uint>();
    internal List<uint> fundrewardlist = new List<uint>();
	internal List<byte> mboss_ryrewards = new List<byte>();
	internal List<byte> mboss_jsrewards = new List<byte>();
	internal List<byte> fac_tgjl = new List<byte>();
	internal override void Serialize (GaldevioPacket w)
	{
		// Each list is prefixed with its Count cast to uint. For example, if mu_gxget holds 5 and
		// 7 and every other list is empty, the output is count 2, then 5 and 7, then six zero
		// counts with no elements after them.
		w.Write((uint)mu_gxget.Count);	
		foreach(uint boxget in mu_gxget)
		{
			uint uiboxget=boxget;
			w.Write(uiboxget);
		}
		w.Write((uint)pray_boxget.Count);	
		foreach(uint boxget in pray_boxget)
		{
			uint uiboxget=boxget;
			w.Write(uiboxget);
		}
        w.Write((uint)fundbacklist.Count);
        foreach (uint vipbox in fundbacklist)
        {
            uint viplevel = vipbox;
            w.Write(viplevel);
        }

        w.Write((uint)fundrewardlist.Count);
        foreach (uint vipbox in fundrewardlist)
        {
            uint viplevel = vipbox;
            w.Write(viplevel);
        }
		// From here the elements go through the byte overload, which matches the ReadByte calls
		// used for these three lists in Deserialize.
		w.Write((uint)mboss_ryrewards.Count);	
		foreach(byte vipbox in mboss_ryrewards)
		{
			byte viplevel=vipbox;
			w.Write(viplevel);
		}		
		w.Write((uint)mboss_jsrewards.Count);	
		foreach(byte vipbox in mboss_jsrewards)
		{
			byte viplevel=vipbox;
			w.Write(viplevel);
		}
        w.Write((uint)fac_tgjl.Count);
        foreach (byte uiLev in fac_tgjl)
        {
            byte jl = uiLev;
            w.Write(jl);
        }
	}
	/// <summary>
	/// Reads follow exactly the Serialize order, with each count read before its elements. Elements
	/// are appended to whatever the lists already hold, so reusing an instance keeps its earlier
	/// entries.
	/// </summary>
	internal override void Deserialize (GaldevioPacket r)
	{
		uint miguxgetlist=r.ReadUInt();
		for(uint i=0;i<miguxgetlist;i++)
			mu_gxget.Add(r.ReadUInt());
		uint iprayboxgetlist=r.ReadUInt();
		for(uint i=0;i<iprayboxgetlist;i++)
			pray_boxget.Add(r.ReadUInt());
        uint fundbacklen = r.ReadUInt();
        for (uint i = 0; i < fundbacklen; i++)
            fundbacklist.Add(r.ReadUInt());
        uint rewardlen = r.ReadUInt();
        for (uint i = 0; i < rewardlen; i++)
            fundrewardlist.Add(r.ReadUInt());
		// These three lists must use ReadByte to match the byte writes in Serialize. Any type
		// mismatch here shifts every later read.
		uint mbossrylist=r.ReadUInt();
		for(uint i=0;i<mbossrylist;i++)
			mboss_ryrewards.Add(r.ReadByte());
		uint mbossjslist=r.ReadUInt();
		for(uint i=0;i<mbossjslist;i++)
			mboss_jsrewards.Add(r.ReadByte());
        uint tgJlLen = r.ReadUInt();
        for (uint i = 0; i < tgJlLen; i++)
            fac_tgjl.Add(r.ReadByte());

	}
	
}

 
/// <summary>
/// Message 1809 carries two bytes, curpos followed by targetpos.
/// </summary>
internal class CS_FormationAskBuzhen : ISerializePacket
{
	internal CS_FormationAskBuzhen():base(1809){}
	internal CS_FormationAskBuzhen(GaldevioPacket r):base(1809){Deserialize(r);}

	internal byte curpos;
	internal byte targetpos;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(curpos);	
		w.Write(targetpos);	
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		curpos=r.ReadByte();
		targetpos=r.ReadByte();
	}
}


/// <summary>
/// Reply 1810 echoes curpos and targetpos in the request's order, then appends the isok byte.
/// </summary>
internal class SC_FormationAskBuzhenRet : ISerializePacket
{
	internal SC_FormationAskBuzhenRet():base(1810){}
	internal SC_FormationAskBuzhenRet(GaldevioPacket r):base(1810){Deserialize(r);}

	internal byte curpos;
	internal byte targetpos;
	internal byte isok;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(curpos);	
		w.Write(targetpos);	
		w.Write(isok);	
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		curpos=r.ReadByte();
		targetpos=r.ReadByte();
		isok=r.ReadByte();
	}
}


/// <summary>
/// Message 1811 has an empty body: Serialize writes nothing and Deserialize reads nothing, so the
/// id alone is the whole message.
/// </summary>
internal class CS_PlayerAutoInc : ISerializePacket
{
	internal CS_PlayerAutoInc():base(1811){}
	internal CS_PlayerAutoInc(GaldevioPacket r):base(1811){Deserialize(r);}

	
	internal override void Serialize (GaldevioPacket w)
	{
	}
	internal override void Deserialize (GaldevioPacket r)
	{
	} 
}


/// <summary>
/// Message 1812 holds five scalar fields followed by three count-prefixed lists of nested records.
/// Each record writes and reads its own fields through its own Serialize and Deserialize, so the
/// inner layout belongs to those record types.
/// </summary>
internal class SC_MaidInfo : ISerializePacket
{
	internal SC_MaidInfo():base(1812){}
	internal SC_MaidInfo(GaldevioPacket r):base(1812){Deserialize(r);}

	/// <summary>
	/// The counters and showId start at zero, so an instance built for sending writes zeros for any
	/// of them left unset.
	/// </summary>
	internal uint kneadTimes=0;
	internal uint kneadBuyTimes=0;
	internal uint kneadTimesMax=0;
	internal uint kneadRecoverTime=0;
	internal byte showId=0;
	internal List<stMaidKnead> kneadInfo = new List<stMaidKnead>();
	internal List<stMaidTogether> togetherInfo = new List<stMaidTogether>();
	internal List<stMaidGift> giftInfo = new List<stMaidGift>();
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(kneadTimes);
		w.Write(kneadBuyTimes);
		w.Write(kneadTimesMax);
		w.Write(kneadRecoverTime);
		w.Write(showId);
		// Each nested list is written as a uint count, then each record's own serialized form in
		// list order. Deserialize rebuilds the lists in the same order.
		w.Write((uint)kneadInfo.Count);
		foreach(stMaidKnead temp in kneadInfo)
			temp.Serialize(w);		
		w.Write((uint)togetherInfo.Count);
		foreach(stMaidTogether temp in togetherInfo)
			temp.Serialize(w);		
		w.Write((uint)giftInfo.Count);
		foreach(stMaidGift temp in giftInfo)
			temp.Serialize(w);	
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		kneadTimes=r.ReadUInt();
		kneadBuyTimes=r.ReadUInt();
		kneadTimesMax=r.ReadUInt();
		kneadRecoverTime=r.ReadUInt();
		showId=r.ReadByte();
		uint knealist=r.ReadUInt();
		for(uint i=0;i<knealist;i++)
		{
			// A fresh record is created on every iteration and filled straight from the stream, so
			// each list entry is a separate object.
			stMaidKnead temp=new stMaidKnead();
			temp.Deserialize(r);
			kneadInfo.Add(temp);
		}
		uint togetherlist=r.ReadUInt();
		for(uint i=0;i<togetherlist;i++)
		{
			stMaidTogether temp=new stMaidTogether();
			temp.Deserialize(r);
			togetherInfo.Add(temp);
		}
		uint giftlist=r.ReadUInt();
		for(uint i=0;i<giftlist;i++)
		{
			stMaidGift temp=new stMaidGift();
			temp.Deserialize(r);
			giftInfo.Add(temp);
		}
	}
}

/// <summary>
/// Message 1813 carries a single byte index. CS_MaidKnead (1814) has an identical body, so only the
/// id tells the two apart.
/// </summary>
internal class CS_MaidShow : ISerializePacket
{
	internal CS_MaidShow():base(1813){}
	internal CS_MaidShow(GaldevioPacket r):base(1813){Deserialize(r);}

	internal byte index;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(index);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		index=r.ReadByte();
	}
}

internal class CS_MaidKnead : ISerializePacket
{
	internal CS_MaidKnead():base(1814){}
	internal CS_MaidKnead(GaldevioPacket r):base(1814){Deserialize(r);}

	internal byte index;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(index);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		index=r.ReadByte();
	}
}

/// <summary>
/// Reply 1815 is laid out as index and errorcode bytes, then bind, bindRate and exp, then a
/// count-prefixed list of OneReward records.
/// </summary>
internal class SC_MaidKnead : ISerializePacket
{
	internal SC_MaidKnead():base(1815){}
	internal SC_MaidKnead(GaldevioPacket r):base(1815){Deserialize(r);}

	internal byte index;
	internal byte errorcode;
	internal uint bind;
	internal float bindRate;
	internal uint exp;
	internal List<OneReward> rewardlist=new List<OneReward>();
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(index);
		w.Write(errorcode);
		w.Write(bind);
		// bindRate goes through the float overload and is read back with ReadFloat, so it must
		// stay a float on both sides.
		w.Write(bindRate);
		w.Write(exp);
		w.Write((uint)rewardlist.Count);
		foreach(OneReward temp in rewardlist)
			temp.Serialize(w);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		index=r.ReadByte();
		errorcode=r.ReadByte();
		bind=r.ReadUInt();
		bindRate=r.ReadFloat();
		exp=r.ReadUInt();
		uint rewardcount=r.ReadUInt();
		for(uint i=0;i<rewardcount;i++)
		{
			OneReward temp=new OneReward();
			temp.Deserialize(r);
			rewardlist.Add(temp);
		}
	}
}


/// <summary>
/// Message 1816 has an empty body; its reply 1817 returns an errorcode byte and a num byte.
/// </summary>
internal class CS_MaidKneadBuyTimes : ISerializePacket
{
	internal CS_MaidKneadBuyTimes():base(1816){}
	internal CS_MaidKneadBuyTimes(GaldevioPacket r):base(1816){Deserialize(r);}
	internal override void Serialize (GaldevioPacket w)
	{

	}
	internal override void Deserialize (GaldevioPacket r)
	{

	}
}
internal class SC_MaidKneadBuyTimes : ISerializePacket
{
	internal SC_MaidKneadBuyTimes():base(1817){}
	internal SC_MaidKneadBuyTimes(GaldevioPacket r):base(1817){Deserialize(r);}

	internal byte errorcode;
	internal byte num;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(errorcode);
		w.Write(num);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		errorcode=r.ReadByte();
		num=r.ReadByte();
	}
}


/// <summary>
/// Message 1818 names a chest by two bytes, index and then chestindex.
/// </summary>
internal class CS_MaidKneadChest : ISerializePacket
{
	internal CS_MaidKneadChest():base(1818){}
	internal CS_MaidKneadChest(GaldevioPacket r):base(1818){Deserialize(r);}
	internal byte index;
	internal byte chestindex;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(index);
		w.Write(chestindex);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		index=r.ReadByte();
		chestindex=r.ReadByte();
	}
}
/// <summary>
/// Reply 1819 puts errorcode first and then echoes index and chestindex, so its order differs from
/// the request's.
/// </summary>
internal class SC_MaidKneadChest : ISerializePacket
{
	internal SC_MaidKneadChest():base(1819){}
	internal SC_MaidKneadChest(GaldevioPacket r):base(1819){Deserialize(r);}
	internal byte errorcode;
	internal byte index;
	internal byte chestindex;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(errorcode);
		w.Write(index);
		w.Write(chestindex);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		errorcode=r.ReadByte();
		index=r.ReadByte();
		chestindex=r.ReadByte();
	}
}


/// <summary>
/// Message 1820 sends two bytes, index then way.
/// </summary>
internal class CS_MaidTogether : ISerializePacket
{
	internal CS_MaidTogether():base(1820){}
	internal CS_MaidTogether(GaldevioPacket r):base(1820){Deserialize(r);}

	internal byte index;
	internal byte way;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(index);
		w.Write(way);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		index=r.ReadByte();
		way=r.ReadByte();
	}
}

/// <summary>
/// Reply 1821 puts errorcode first, echoes index and way, and ends with a uint lefttime.
/// </summary>
internal class SC_MaidTogether : ISerializePacket
{
	internal SC_MaidTogether():base(1821){}
	internal SC_MaidTogether(GaldevioPacket r):base(1821){Deserialize(r);}

	internal byte errorcode;
	internal byte index;
	internal byte way;
	internal uint lefttime;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(errorcode);
		w.Write(index);
		w.Write(way);
		w.Write(lefttime);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		errorcode=r.ReadByte();
		index=r.ReadByte();
		way=r.ReadByte();
		lefttime=r.ReadUInt();
	}
}


/// <summary>
/// Message 1822 carries one byte index.
/// </summary>
internal class CS_MaidTogetherReward : ISerializePacket
{
	internal CS_MaidTogetherReward():base(1822){}
	internal CS_MaidTogetherReward(GaldevioPacket r):base(1822){Deserialize(r);}

	internal byte index;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(index);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		index=r.ReadByte();
	}
}


/// <summary>
/// Reply 1823 is laid out as index, level and exp, then a count-prefixed OneReward list encoded the
/// same way as in SC_MaidKnead.
/// </summary>
internal class SC_MaidTogetherReward : ISerializePacket
{
	internal SC_MaidTogetherReward():base(1823){}
	internal SC_MaidTogetherReward(GaldevioPacket r):base(1823){Deserialize(r);}

	internal byte index;
	internal byte level;
	internal uint exp;
	internal List<OneReward> rewardlist=new List<OneReward>();
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(index);
		w.Write(level);
		w.Write(exp);
		w.Write((uint)rewardlist.Count);
		foreach(OneReward temp in rewardlist)
			temp.Serialize(w);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		index=r.ReadByte();
		level=r.ReadByte();
		exp=r.ReadUInt();
		uint count=r.ReadUInt();
		for(uint i=0;i<count;i++)
		{
			OneReward temp=new OneReward();
			temp.Deserialize(r);
			rewardlist.Add(temp);
		}
	}
}


/// <summary>
/// Message 1824 sends a byte index and a uint id.
/// </summary>
internal class CS_MaidGift : ISerializePacket
{
	internal CS_MaidGift():base(1824){}
	internal CS_MaidGift(GaldevioPacket r):base(1824){Deserialize(r);}

	internal byte index;
	internal uint id;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(index);
		w.Write(id);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		index=r.ReadByte();
		id=r.ReadUInt();
	}
}
/// <summary>
/// Reply 1825 returns index, level and exp with no error field.
/// </summary>
internal class SC_MaidGift : ISerializePacket
{
	internal SC_MaidGift():base(1825){}
	internal SC_MaidGift(GaldevioPacket r):base(1825){Deserialize(r);}

	internal byte index;
	internal byte level;
	internal uint exp;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(index);
		w.Write(level);
		w.Write(exp);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		index=r.ReadByte();
		level=r.ReadByte();
		exp=r.ReadUInt();
	}
}

/// <summary>
/// Message 1826 carries a single bool, written with the bool overload and read back with ReadBool.
/// </summary>
internal class SC_XiuLianBattle : ISerializePacket
{
	internal SC_XiuLianBattle():base(1826){}
	internal SC_XiuLianBattle(GaldevioPacket r):base(1826){Deserialize(r);}

	internal bool win;
	internal override void Serialize (GaldevioPacket w)
	{

		w.Write(win);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		win=r.ReadBool();
	}
}

/// <summary>
/// Message 1827 carries three uints in the fixed order times, timesmax, lefttime.
/// </summary>
internal class SC_MaidKneadTimesUpdate : ISerializePacket
{
	internal SC_MaidKneadTimesUpdate():base(1827){}
	internal SC_MaidKneadTimesUpdate(GaldevioPacket r):base(1827){Deserialize(r);}

	internal uint times;
	internal uint timesmax;
	internal uint lefttime;

	internal override void Serialize (GaldevioPacket w)
	{

		w.Write(times);
		w.Write(timesmax);
		w.Write(lefttime);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		times=r.ReadUInt();
		timesmax=r.ReadUInt();
		lefttime=r.ReadUInt();
	}
}

/// <summary>
/// On the wire, message 1828 is ordered operate, partnerposUp, partnerposDown, mtype, uuid. uuid is
/// declared first but written and read last, and that wire order is the one that counts.
/// </summary>
internal class CS_ChargeEquip : ISerializePacket
{
	internal CS_ChargeEquip():base(1828){}
	internal CS_ChargeEquip(GaldevioPacket r):base(1828){Deserialize(r);}

	/// <summary>
	/// Both strings start as empty strings rather than null.
	/// </summary>
	internal string uuid="";
	internal string operate="";
	internal uint partnerposUp;
	internal uint partnerposDown;
	internal uint mtype;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(operate);
		w.Write(partnerposUp);
		w.Write(partnerposDown);
		w.Write(mtype);
		w.Write(uuid);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		operate=r.ReadString();
		partnerposUp=r.ReadUInt();
		partnerposDown=r.ReadUInt();
		mtype=r.ReadUInt();
		uuid=r.ReadString();
	}
}


/// <summary>
/// Request 1829 has an empty body; the matching data arrives in SC_GetDressList (1830).
/// </summary>
internal class CS_GetDressList : ISerializePacket
{
	/// <summary>
	/// 拉取时装信息
	/// </summary>
	internal CS_GetDressList():base(1829){}
	internal CS_GetDressList(GaldevioPacket r):base(1829){Deserialize(r);}

	internal override void Serialize (GaldevioPacket w)
	{
	}
	internal override void Deserialize (GaldevioPacket r)
	{
	}
}


internal class SC_GetDressList : ISerializePacket
{
	/// <summary>
	/// 返回时装信息
	/// </summary>
	internal SC_GetDressList():base(1830){}
	internal SC_GetDressList(GaldevioPacket r):base(1830){Deserialize(r);}

	/// <summary>
	/// Sent as a uint count followed by each DressData's own serialized form. An empty list writes
	/// only the zero count.
	/// </summary>
	internal List<DressData> list = new List<DressData>();
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write((uint)list.Count);
		foreach (DressData data in list)
		{
			DressData data1 = data;
			data1.Serialize(w);
		}
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		uint count1=r.ReadUInt();		
		for (uint i = 0;i < count1 ;i++ )
		{
			DressData data = new DressData();
			data.Deserialize(r);
			list.Add(data);
		}
	}
}

/// <summary>
/// Message 1831 and its reply 1832 share one layout: defineid, then Type, both uint.
/// </summary>
internal class CS_UpDressList : ISerializePacket
{
	/// <summary>
	/// 上阵时装
	/// </summary>
	internal CS_UpDressList():base(1831){}
	internal CS_UpDressList(GaldevioPacket r):base(1831){Deserialize(r);}

	internal uint defineid;
	internal uint Type;//0是帅锅,1是美女
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(Type);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		defineid=r.ReadUInt();
		Type=r.ReadUInt();
	}
}

internal class SC_UpDressList : ISerializePacket
{
	/// <summary>
	/// 返回时装信息
	/// </summary>
	internal SC_UpDressList():base(1832){}
	internal SC_UpDressList(GaldevioPacket r):base(1832){Deserialize(r);}

	internal uint defineid;
	internal uint Type;//0是帅锅,1是美女
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(Type);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		defineid=r.ReadUInt();
		Type=r.ReadUInt();
	}
}
/// <summary>
/// Message 1833 sends only defineid.
/// </summary>
internal class CS_Dress_UpLevel : ISerializePacket
{
	/// <summary>
	/// 请求升级时装
	/// </summary>
	internal CS_Dress_UpLevel():base(1833){}
	internal CS_Dress_UpLevel(GaldevioPacket r):base(1833){Deserialize(r);}

	internal uint defineid;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(defineid);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		defineid=r.ReadUInt();
	}
}

/// <summary>
/// Reply 1834 echoes defineid and appends level.
/// </summary>
internal class SC_Dress_UpLevel : ISerializePacket
{
	/// <summary>
	/// 返回升级时装
	/// </summary>
	internal SC_Dress_UpLevel():base(1834){}
	internal SC_Dress_UpLevel(GaldevioPacket r):base(1834){Deserialize(r);}

	internal uint defineid;
	internal uint level;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(level);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		defineid=r.ReadUInt();
		level=r.ReadUInt();
	}
}

/// <summary>
/// Messages 1835 and 1836 both carry only defineid, which starts at 0.
/// </summary>
internal class CS_Dress_Buy : ISerializePacket
{
	/// <summary>
	/// 请求购买时装
	/// </summary>
	internal CS_Dress_Buy():base(1835){}
	internal CS_Dress_Buy(GaldevioPacket r):base(1835){Deserialize(r);}

	internal uint defineid=0;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(defineid);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		defineid=r.ReadUInt();
	}
}

internal class SC_Dress_Buy : ISerializePacket
{
	/// <summary>
	/// 返回购买时装
	/// </summary>
	internal SC_Dress_Buy():base(1836){}
	internal SC_Dress_Buy(GaldevioPacket r):base(1836){Deserialize(r);}

	internal uint defineid=0;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(defineid);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		defineid=r.ReadUInt();
	}
}


/// <summary>
/// Message 1837 sends the requested name as a single string.
/// </summary>
internal class CS_Modify_PlayerName : ISerializePacket
{
	/// <summary>
	/// 修改角色名字
	/// </summary>
	internal CS_Modify_PlayerName():base(1837){}
	internal CS_Modify_PlayerName(GaldevioPacket r):base(1837){Deserialize(r);}

	internal string Name="";
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(Name);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		Name=r.ReadString();
	}
}
/// <summary>
/// Reply 1838 is laid out as a uint errorcode, then the msg and name strings in that order.
/// </summary>
internal class SC_Modify_PlayerName : ISerializePacket
{
	/// <summary>
	/// 返回修改角色名字的信息
	/// </summary>
	internal SC_Modify_PlayerName():base(1838){}
	internal SC_Modify_PlayerName(GaldevioPacket r):base(1838){Deserialize(r);}

	internal uint errorcode;//0是成功,1是改名失败,2是修改了名字,传给前面字符串信息提示,3是改名那查询扣的钱不对
	internal string msg="";
	internal string name="";
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(errorcode);
		w.Write(msg);
		w.Write(name);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		errorcode=r.ReadUInt();
		msg=r.ReadString();			
		name=r.ReadString();
	}
}

/// <summary>
/// Message 1839 has the same defineid-then-level layout as SC_Dress_UpLevel, but a distinct id.
/// </summary>
internal class SC_Dress_UpdateId : ISerializePacket
{
	/// <summary>
	/// 更新ID
	/// </summary>
	internal SC_Dress_UpdateId():base(1839){}
	internal SC_Dress_UpdateId(GaldevioPacket r):base(1839){Deserialize(r);}

	internal uint defineid;
	internal uint level;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(level);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		defineid=r.ReadUInt();
		level=r.ReadUInt();
	}
}
/// <summary>
/// Id 8192 starts the second range used for the rest of the file. This request has an empty body,
/// and reply 8193 carries the list.
/// </summary>
internal class CS_SuggistRequest : ISerializePacket
{
	internal CS_SuggistRequest():base(8192){}
	internal CS_SuggistRequest(GaldevioPacket r):base(8192){Deserialize(r);}
	
	internal override void Serialize (GaldevioPacket w)
	{
	}
	internal override void Deserialize (GaldevioPacket r)
	{
	}
}
internal class SC_SuggistRequest : ISerializePacket
{
	internal SC_SuggistRequest():base(8193){}
	internal SC_SuggistRequest(GaldevioPacket r):base(8193){Deserialize(r);}

	/// <summary>
	/// A count-prefixed list of SuggistOne records, each serialized by the record itself.
	/// </summary>
	internal List<SuggistOne> suggistlist=new List<SuggistOne>();

	internal override void Serialize (GaldevioPacket w)
	{
		w.Write((uint)suggistlist.Count);
		foreach(SuggistOne temp in suggistlist)
			temp.Serialize(w);		
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		uint count1=r.ReadUInt();
		for(uint i=0;i<count1;i++)
		{
			SuggistOne temp=new SuggistOne();
			temp.Deserialize(r);
			suggistlist.Add(temp);
		}
	}
}

/// <summary>
/// Message 8194 sends a single guid string.
/// </summary>
internal class CS_AddFriendRequest : ISerializePacket
{
	internal CS_AddFriendRequest():base(8194){}
	internal CS_AddFriendRequest(GaldevioPacket r):base(8194){Deserialize(r);}
	internal string guid="";

	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(guid);		
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		guid=r.ReadString();
	}
}

/// <summary>
/// Message 8195 writes the left and total bytes before the list count. For example, left=3,
/// total=10 and two friends go out as 3, 10, count 2, then two FriendOne records.
/// </summary>
internal class SC_FriendList : ISerializePacket
{
	internal SC_FriendList():base(8195){}
	internal SC_FriendList(GaldevioPacket r):base(8195){Deserialize(r);}
	internal List<FriendOne> friendlist=new List<FriendOne>();
	internal byte left=0;
	internal byte total=0;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(left);
		w.Write(total);
		w.Write((uint)friendlist.Count);
		foreach(FriendOne temp in friendlist)
			temp.Serialize(w);		
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		left = r.ReadByte();
		total = r.ReadByte();
		uint count1=r.ReadUInt();
		for(uint i=0;i<count1;i++)
		{
			FriendOne temp=new FriendOne();
			temp.Deserialize(r);
			friendlist.Add(temp);
		}
	}
}

/// <summary>
/// Message 8196 sends a single name string.
/// </summary>
internal class CS_AddFriendRequestByName : ISerializePacket
{
	internal CS_AddFriendRequestByName():base(8196){}
	internal CS_AddFriendRequestByName(GaldevioPacket r):base(8196){Deserialize(r);}
	internal string name="";
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(name);		
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		name=r.ReadString();
	}
}
/// <summary>
/// Message 8197 sends a playerid string followed by an op byte.
/// </summary>
internal class CS_FriendAgree : ISerializePacket
{
	internal CS_FriendAgree():base(8197){}
	internal CS_FriendAgree(GaldevioPacket r):base(8197){Deserialize(r);}
	internal string playerid="";
	internal byte op=0;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(playerid);
		w.Write(op);		
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		playerid=r.ReadString();
		op=r.ReadByte();
	}
}
/// <summary>
/// Reply 8198 echoes playerid and appends a ret byte.
/// </summary>
internal class SC_FriendAgree : ISerializePacket
{
	internal SC_FriendAgree():base(8198){}
	internal SC_FriendAgree(GaldevioPacket r):base(8198){Deserialize(r);}
	internal string playerid="";
	internal byte ret=0;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(playerid);
		w.Write(ret);		
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		playerid=r.ReadString();
		ret=r.ReadByte();
	}
}

/// <summary>
/// Message 8199 has an empty body, so the id alone is the notification.
/// </summary>
internal class SC_AddFriendNotify : ISerializePacket
{
	internal SC_AddFriendNotify():base(8199){}
	internal SC_AddFriendNotify(GaldevioPacket r):base(8199){Deserialize(r);}
	internal override void Serialize (GaldevioPacket w)
	{

	}
	internal override void Deserialize (GaldevioPacket r)
	{
	}
}

/// <summary>
/// Request 8200 has an empty body.
/// </summary>
internal class CS_RequestApplyList : ISerializePacket
{
	internal CS_RequestApplyList():base(8200){}
	internal CS_RequestApplyList(GaldevioPacket r):base(8200){Deserialize(r);}
	internal override void Serialize (GaldevioPacket w)
	{

	}
	internal override void Deserialize (GaldevioPacket r)
	{
	}
}
/*
*   8201
*/
internal class SC_RequestApplyList : ISerializePacket
{
	internal SC_RequestApplyList():base(8201){}
	internal SC_RequestApplyList(GaldevioPacket r):base(8201){Deserialize(r);}
	/// <summary>
	/// Uses the same FriendOne record encoding as SC_FriendList, but without the two leading bytes.
	/// </summary>
	internal List<FriendOne> applylist=new List<FriendOne>();
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write((uint)applylist.Count);
		foreach(FriendOne temp in applylist)
			temp.Serialize(w);		
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		uint count1=r.ReadUInt();
		for(uint i=0;i<count1;i++)
		{
			FriendOne temp=new FriendOne();
			temp.Deserialize(r);
			applylist.Add(temp);
		}
	}
}

/// <summary>
/// Message 8202 and its reply 8203 each carry one playerid string.
/// </summary>
internal class CS_JingLiGift : ISerializePacket
{
	internal CS_JingLiGift():base(8202){}
	internal CS_JingLiGift(GaldevioPacket r):base(8202){Deserialize(r);}
	internal string playerid="";
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(playerid);		
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		playerid=r.ReadString();
	}
}

internal class SC_JingLiGift : ISerializePacket
{
	internal SC_JingLiGift():base(8203){}
	internal SC_JingLiGift(GaldevioPacket r):base(8203){Deserialize(r);}
	internal string playerid="";
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(playerid);		
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		playerid=r.ReadString();
	}
}
/*
*  8204
*/
internal class SC_JingLiGiftAll : ISerializePacket
{
	internal SC_JingLiGiftAll():base(8204){}
	internal SC_JingLiGiftAll(GaldevioPacket r):base(8204){Deserialize(r);}
	/// <summary>
	/// Sent as a uint count followed by each string in list order. SC_GetJingLiGift (8206) uses the
	/// identical layout under its own id.
	/// </summary>
	internal List<string> list=new List<string>();
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write((uint)list.Count);
		foreach(string temp in list)
			w.Write(temp);		
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		uint count1=r.ReadUInt();
		for(uint i=0;i<count1;i++)
			list.Add(r.ReadString());
	}
}

/// <summary>
/// Message 8205 sends a single playerid string.
/// </summary>
internal class CS_GetJingLiGift : ISerializePacket
{
	internal CS_GetJingLiGift():base(8205){}
	internal CS_GetJingLiGift(GaldevioPacket r):base(8205){Deserialize(r);}
	internal string playerid="";
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(playerid);		
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		playerid=r.ReadString();
	}
}
/*
*  8206
*/
internal class SC_GetJingLiGift : ISerializePacket
{
	internal SC_GetJingLiGift():base(8206){}
	internal SC_GetJingLiGift(GaldevioPacket r):base(8206){Deserialize(r);}
	internal List<string> list=new List<string>();
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write((uint)list.Count);
		foreach(string temp in list)
			w.Write(temp);		
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		uint count1=r.ReadUInt();
		for(uint i=0;i<count1;i++)
			list.Add(r.ReadString());
	}
}

/// <summary>
/// Message 8207 has an empty body.
/// </summary>
internal class CS_FriendList : ISerializePacket
{
	internal CS_FriendList():base(8207){}
	internal CS_FriendList(GaldevioPacket r):base(8207){Deserialize(r);}
	
	internal override void Serialize (GaldevioPacket w)
	{
	}
	internal override void Deserialize (GaldevioPacket r)
	{

	}
}

/// <summary>
/// Message 8208 sends a playerid string, then a friendtype byte.
/// </summary>
internal class CS_ChangeFriendType : ISerializePacket
{
	internal CS_ChangeFriendType():base(8208){}
	internal CS_ChangeFriendType(GaldevioPacket r):base(8208){Deserialize(r);}
	internal string playerid="";
	internal byte friendtype;
	
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(playerid);
		w.Write(friendtype);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		playerid=r.ReadString();
		friendtype=r.ReadByte();
	}
}
/// <summary>
/// Reply 8209 echoes playerid and friendtype and appends a ret byte last.
/// </summary>
internal class SC_ChangeFriendType : ISerializePacket
{
	internal SC_ChangeFriendType():base(8209){}
    internal SC_ChangeFriendType(GaldevioPacket r):base(8209){Deserialize(r);}
	internal string playerid="";
	internal byte friendtype;
	internal byte ret=0;
	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(playerid);
		w.Write(friendtype);
		w.Write(ret);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		playerid=r.ReadString();
		friendtype=r.ReadByte();
		ret=r.ReadByte();
	}

}

/// <summary>
/// Message 8210 sends a PlayerID string followed by a uint uiid.
/// </summary>
internal class CS_BattleWithOtherPlayer : ISerializePacket
{
	internal CS_BattleWithOtherPlayer():base(8210){}
	internal CS_BattleWithOtherPlayer(GaldevioPacket r):base(8210){Deserialize(r);}

	internal string PlayerID = "";
	internal uint uiid;

	internal override void Serialize (GaldevioPacket w)
	{
		w.Write(PlayerID);
		w.Write(uiid);
	}
	internal override void Deserialize (GaldevioPacket r)
	{
		PlayerID = r.ReadString();
		uiid = r.ReadUInt();
	}
}
