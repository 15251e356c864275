/*
 * Defines three title panel packets: an open request and SC_TitleRedPoint, both with empty bodies,
 * and an open reply that encodes its TitlePanelopenData list as a uint count followed by each
 * entry.
 */
using System.Collections.Generic;

internal class CS_TitlePanelopen:ISerializePacket{ //请求消息内容等用 大类ID command 
	internal CS_TitlePanelopen():base(5123){}	
	internal CS_TitlePanelopen(GaldevioPacket r):base(5123){ Deserialize(r);}
	internal override void Serialize(GaldevioPacket w){}
	internal override void Deserialize(GaldevioPacket r){}
}

internal class SC_TitlePanelopenRet:ISerializePacket{ //返回消息内容等用 大类ID command 
	internal List<TitlePanelopenData> list= new List<TitlePanelopenData>();
	internal SC_TitlePanelopenRet():base(5124){}	
	internal SC_TitlePanelopenRet(GaldevioPacket r):base(5124){ Deserialize(r);}
	internal override void Serialize(GaldevioPacket w){
		w.Write((uint)list.Count);
		foreach(var data in list)
			data.Serialize(w);
		}
	internal override void Deserialize(GaldevioPacket r){ 
		// The count comes first so the loop knows how many entries follow; a zero count leaves
		// list empty and reads nothing more.
		var len=r.ReadUInt();
		for(uint i=0;i<len;i++)
		{
			var val=new TitlePanelopenData();
			val.Deserialize(r);
			list.Add(val);
		}
	}
}

internal class SC_TitleRedPoint:ISerializePacket{ //返回消息内容等用 大类ID command 
	internal SC_TitleRedPoint():base(5125){}	
	internal SC_TitleRedPoint(GaldevioPacket r):base(5125){ Deserialize(r);}
	internal override void Serialize(GaldevioPacket w){
		}
	internal override void Deserialize(GaldevioPacket r){ 
	}
}
