//@PROTOCOL,5632,7天登陆活动数据
internal class SC_Day7Data : ISerializePacket 
{
	internal uint												endtime;			//结束时间
	internal uint												encendtime;			//可以领取的
	internal byte												activityend;		//活动是否完成标志
	internal byte												init;				//是否初始化过的标志
	internal byte												curday;				//当前第几天
	/// <summary>
	/// Sent as a uint count followed by each item's own serialized data.
	/// </summary>
	internal System.Collections.Generic.List<Day7DataItem>		datalist = new System.Collections.Generic.List<Day7DataItem>();
 
	#region Basic
	/// <summary>
	/// Each packet class in this file gives the base its own id. The reading constructor uses the
	/// same id and then calls Deserialize.
	/// </summary>
	internal SC_Day7Data():base(5632){}
 
	internal SC_Day7Data(GaldevioPacket r):base(5632){ Deserialize(r); }
 
	/// <summary>
	/// Write order defines the wire layout: two uints, three bytes, a uint count, then the items.
	/// Deserialize must read in exactly this order.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(endtime);
		w.Write(encendtime);
		w.Write(activityend);
		w.Write(init);
		w.Write(curday);
		w.Write((uint)datalist.Count);
		foreach(var item in datalist)
		{
			item.Serialize(w);
		}
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
		endtime = r.ReadUInt();
		encendtime = r.ReadUInt();
		activityend = r.ReadByte();
		init = r.ReadByte();
		curday = r.ReadByte();
		// A count of zero leaves datalist unchanged. Items are appended in wire order.
		var datalist_count = r.ReadUInt();
		for(uint i = 0; i < datalist_count; i++)
		{
			Day7DataItem val = new Day7DataItem();
			val.Deserialize(r);
			datalist.Add(val);
		}
	}
	#endregion
}

//@PROTOCOL,5633,七天登陆领取请求
internal class CS_Day7GetEnc : ISerializePacket 
{
	internal byte					day;				//哪一天
	internal byte					tabno;				//每一天有一个tab表
	internal uint					defineid;			//具体的领取的uniqueid
	internal byte					wujiangno;			//领取武将的时候的武将编号
 
	#region Basic
	internal CS_Day7GetEnc():base(5633){}
 
	internal CS_Day7GetEnc(GaldevioPacket r):base(5633){ Deserialize(r); }
 
	/// <summary>
	/// Layout is byte day, byte tabno, uint defineid, then byte wujiangno.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(day);
		w.Write(tabno);
		w.Write(defineid);
		w.Write(wujiangno);
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
		day = r.ReadByte();
		tabno = r.ReadByte();
		defineid = r.ReadUInt();
		wujiangno = r.ReadByte();
	}
	#endregion
}

//@PROTOCOL,5634,7天登录领取返回
internal class SC_Day7GetEnc : ISerializePacket 
{
	/// <summary>
	/// A single item with no count prefix, unlike the list in SC_Day7Data.
	/// </summary>
	internal Day7DataItem			oneenc = new Day7DataItem();
 
	#region Basic
	internal SC_Day7GetEnc():base(5634){}
 
	internal SC_Day7GetEnc(GaldevioPacket r):base(5634){ Deserialize(r); }
 
	internal override void Serialize(GaldevioPacket w)
	{
		oneenc.Serialize(w);
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
		oneenc.Deserialize(r);
	}
	#endregion
}

//@PROTOCOL,5635,活动每日VIP优惠，每周VIP优惠领取状态
internal class SC_ActivityVipEnc : ISerializePacket 
{
	internal uint								weekresettime;			//每周重置时间
	internal byte								yesterdayvip;			//昨日VIP等级
	/// <summary>
	/// Each byte list is sent as a uint count followed by one byte per entry. The whole day list
	/// comes before the week list's count.
	/// </summary>
	internal System.Collections.Generic.List<byte>		daybuylist = new System.Collections.Generic.List<byte>();
	internal System.Collections.Generic.List<byte>		weekbuylist = new System.Collections.Generic.List<byte>();
 
	#region Basic
	internal SC_ActivityVipEnc():base(5635){}
 
	internal SC_ActivityVipEnc(GaldevioPacket r):base(5635){ Deserialize(r); }
 
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(weekresettime);
		w.Write(yesterdayvip);
		w.Write((uint)daybuylist.Count);
		foreach(var item in daybuylist)
		{
			System.Byte temp_item = item;
			w.Write(temp_item);
		}
		w.Write((uint)weekbuylist.Count);
		foreach(var item in weekbuylist)
		{
			System.Byte temp_item = item;
			w.Write(temp_item);
		}
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
		weekresettime = r.ReadUInt();
		yesterdayvip = r.ReadByte();
		var daybuylist_count = r.ReadUInt();
		for(uint i = 0; i < daybuylist_count; i++)
		{
			System.Byte val;
			val = r.ReadByte();
			daybuylist.Add(val);
		}
		var weekbuylist_count = r.ReadUInt();
		for(uint i = 0; i < weekbuylist_count; i++)
		{
			System.Byte val;
			val = r.ReadByte();
			weekbuylist.Add(val);
		}
	}
	#endregion
}

//@PROTOCOL,5636,客户端领取活动VIP折扣奖励
internal class CS_GetActivityVipEnc : ISerializePacket 
{
	internal uint					enctype;				//优惠信息类型0->每日VIP优惠 1每周VIP优惠
	internal byte					level;				//领取的VIP优惠等级
 
	#region Basic
	internal CS_GetActivityVipEnc():base(5636){}
 
	internal CS_GetActivityVipEnc(GaldevioPacket r):base(5636){ Deserialize(r); }
 
	/// <summary>
	/// SC_GetActivityVipEnc uses the same layout, a uint enctype followed by a byte level. Only the
	/// id differs.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(enctype);
		w.Write(level);
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
		enctype = r.ReadUInt();
		level = r.ReadByte();
	}
	#endregion
}

//@PROTOCOL,5637,服务器返回领取活动VIP折扣奖励
internal class SC_GetActivityVipEnc : ISerializePacket 
{
	internal uint					enctype;				//优惠信息类型0->每日VIP优惠 1每周VIP优惠
	internal byte					level;				//领取的VIP优惠等级
 
	#region Basic
	internal SC_GetActivityVipEnc():base(5637){}
 
	internal SC_GetActivityVipEnc(GaldevioPacket r):base(5637){ Deserialize(r); }
 
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(enctype);
		w.Write(level);
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
		enctype = r.ReadUInt();
		level = r.ReadByte();
	}
	#endregion
}

//@PROTOCOL,5638,客户端请求祈财数据
internal class CS_GetMammonData : ISerializePacket 
{
 
	#region Basic
	internal CS_GetMammonData():base(5638){}
 
	internal CS_GetMammonData(GaldevioPacket r):base(5638){ Deserialize(r); }
 
	/// <summary>
	/// Request packets like this one add no payload of their own. Serialize writes nothing and
	/// Deserialize reads nothing.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
	}
	#endregion
}

//@PROTOCOL,5639,服务器返回抢财数据
internal class SC_GetMammonData : ISerializePacket 
{
	internal stGetMammonData		data = new stGetMammonData();
 
	#region Basic
	internal SC_GetMammonData():base(5639){}
 
	internal SC_GetMammonData(GaldevioPacket r):base(5639){ Deserialize(r); }
 
	internal override void Serialize(GaldevioPacket w)
	{
		// The whole layout is delegated to stGetMammonData.
		data.Serialize(w);
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
		data.Deserialize(r);
	}
	#endregion
}

//@PROTOCOL,5640,客户端请求抢财
internal class CS_MammonWorship : ISerializePacket 
{
 
	#region Basic
	internal CS_MammonWorship():base(5640){}
 
	internal CS_MammonWorship(GaldevioPacket r):base(5640){ Deserialize(r); }
 
	internal override void Serialize(GaldevioPacket w)
	{
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
	}
	#endregion
}

//@PROTOCOL,5641,服务器返回抢财结果
internal class SC_MammonWorship : ISerializePacket 
{
	internal stGetMammonData		MammonData = new stGetMammonData();
	internal System.Collections.Generic.List<MammonRewardItem>		WorshipReward = new System.Collections.Generic.List<MammonRewardItem>();
 
	#region Basic
	internal SC_MammonWorship():base(5641){}
 
	internal SC_MammonWorship(GaldevioPacket r):base(5641){ Deserialize(r); }
 
	/// <summary>
	/// MammonData goes first, then the reward list with a uint count prefix.
	/// SC_MammonGetAccumulateReward uses the same layout.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		MammonData.Serialize(w);
		w.Write((uint)WorshipReward.Count);
		foreach(var item in WorshipReward)
		{
			item.Serialize(w);
		}
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
		MammonData.Deserialize(r);
		var WorshipReward_count = r.ReadUInt();
		for(uint i = 0; i < WorshipReward_count; i++)
		{
			MammonRewardItem val = new MammonRewardItem();
			val.Deserialize(r);
			WorshipReward.Add(val);
		}
	}
	#endregion
}

//@PROTOCOL,5642,客户端请求抢财活动累计奖励领取
internal class CS_MammonGetAccumulateReward : ISerializePacket 
{
 
	#region Basic
	internal CS_MammonGetAccumulateReward():base(5642){}
 
	internal CS_MammonGetAccumulateReward(GaldevioPacket r):base(5642){ Deserialize(r); }
 
	/// <summary>
	/// No fields, so no payload is written or read here.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
	}
	#endregion
}

//@PROTOCOL,5643,服务器返回抢财活动累计奖励领取
internal class SC_MammonGetAccumulateReward : ISerializePacket 
{
	internal stGetMammonData		MammonData = new stGetMammonData();
	internal System.Collections.Generic.List<MammonRewardItem>		WorshipReward = new System.Collections.Generic.List<MammonRewardItem>();
 
	#region Basic
	internal SC_MammonGetAccumulateReward():base(5643){}
 
	internal SC_MammonGetAccumulateReward(GaldevioPacket r):base(5643){ Deserialize(r); }
 
	internal override void Serialize(GaldevioPacket w)
	{
		MammonData.Serialize(w);
		w.Write((uint)WorshipReward.Count);
		foreach(var item in WorshipReward)
		{
			item.Serialize(w);
		}
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
		MammonData.Deserialize(r);
		var WorshipReward_count = r.ReadUInt();
		for(uint i = 0; i < WorshipReward_count; i++)
		{
			MammonRewardItem val = new MammonRewardItem();
			val.Deserialize(r);
			WorshipReward.Add(val);
		}
	}
	#endregion
}

//@PROTOCOL,5644,客户端获取抢财吃喝拿数据
internal class CS_GetCBPData : ISerializePacket 
{
 
	#region Basic
	internal CS_GetCBPData():base(5644){}
 
	internal CS_GetCBPData(GaldevioPacket r):base(5644){ Deserialize(r); }
 
	/// <summary>
	/// No fields, so no payload is written or read here.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
	}
	#endregion
}

//@PROTOCOL,5645,服务器返回抢财吃喝拿
internal class SC_GetCBPData : ISerializePacket 
{
	internal uint					ResetTime;				//刷新重置时间
	internal uint					Breakfast;				//早餐次数
	internal uint					Lunch;				//午饭次数
	internal uint					Dinner;				//晚饭次数
	internal uint					Supper;				//夜宵次数
 
	#region Basic
	internal SC_GetCBPData():base(5645){}
 
	internal SC_GetCBPData(GaldevioPacket r):base(5645){ Deserialize(r); }
 
	/// <summary>
	/// Five uints in declaration order, with ResetTime first. Deserialize reads them back in the
	/// same order.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(ResetTime);
		w.Write(Breakfast);
		w.Write(Lunch);
		w.Write(Dinner);
		w.Write(Supper);
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
		ResetTime = r.ReadUInt();
		Breakfast = r.ReadUInt();
		Lunch = r.ReadUInt();
		Dinner = r.ReadUInt();
		Supper = r.ReadUInt();
	}
	#endregion
}
