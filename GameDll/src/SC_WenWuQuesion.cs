/*
 * Carries three uints, four strings and three more uints, then index and Max, and last a
 * uint-counted list of uints in rightlist. Serialize and Deserialize follow the same sequence,
 * which differs from the order the fields are declared in.
 */
using System.Collections.Generic;

class SC_WenWuQuesion:ISerializePacket
{
	internal uint defineid;
	internal uint Type;
	internal string question = "";
	internal string wrong1 = "";
	internal string wrong2 = "";
	internal string right = "";
	internal uint endTime;
	internal uint Gongxun;
	internal uint dianjiNum;
	internal List<uint> rightlist = new List<uint>();
	internal uint index;
	internal uint Max;

	internal SC_WenWuQuesion()
		:base(2372)
	{
	}

	internal SC_WenWuQuesion(GaldevioPacket r)
		:base(2372)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(Type);
		w.Write(question);
		w.Write(wrong1);
		w.Write(wrong2);
		w.Write(right);
		w.Write(endTime);
		w.Write(Gongxun);
		w.Write(dianjiNum);
		// index and Max go out before the rightlist count even though rightlist is declared
		// earlier, and Deserialize expects exactly this order.
		w.Write(index);
		w.Write(Max);
		// For rightlist {3, 7} this writes the count 2 and then 3 and 7.
		w.Write((uint)rightlist.Count);
		foreach (uint i in rightlist)
			w.Write(i);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadUInt();
		Type = r.ReadUInt();
		question = r.ReadString();
		wrong1 = r.ReadString();
		wrong2 = r.ReadString();
		right = r.ReadString();
		endTime = r.ReadUInt();
		Gongxun = r.ReadUInt();
		dianjiNum = r.ReadUInt();
		index = r.ReadUInt();
		Max = r.ReadUInt();
		uint rightlistCount = r.ReadUInt();
		// Values are appended, so a fresh instance ends with exactly the counted uints, and a
		// count of 0 adds none.
		for (uint i = 0; i < rightlistCount; ++i)
			rightlist.Add(r.ReadUInt());
	}
}
