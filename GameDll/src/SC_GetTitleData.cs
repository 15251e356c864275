/*
 * Holds the title in use and a list of title states, encoded as the used ID, an entry count, then
 * each TitleStateData serializing itself.
 */
using System.Collections.Generic;

internal class SC_GetTitleData:ISerializePacket{ //GC消息内容等用 大类ID command 
	internal uint UsedTitleID;
	internal List<TitleStateData> List= new List<TitleStateData>();
	internal SC_GetTitleData():base(5120){}	
	internal SC_GetTitleData(GaldevioPacket r):base(5120){ Deserialize(r);}
	internal override void Serialize(GaldevioPacket w){w.Write(UsedTitleID);
		// The count goes first so Deserialize knows how many entries follow.
		w.Write((uint)List.Count);
		foreach(var data in List)
			data.Serialize(w);
		}
	internal override void Deserialize(GaldevioPacket r){ 
		UsedTitleID=r.ReadUInt();
		var len=r.ReadUInt();
		for(uint i=0;i<len;i++)
		{
			var val=new TitleStateData();
			val.Deserialize(r);
			List.Add(val);
		}
	}
}
