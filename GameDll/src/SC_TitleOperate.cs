/// <summary>
/// Reply to a title operation: success flag, operation type and title state, in that order both
/// ways; TitleData is pre-created so Deserialize fills it in place.
/// </summary>
internal class SC_TitleOperate:ISerializePacket{ //GC消息内容等用 大类ID command 
	internal bool Sucess; //是否成功
	internal uint OperateType; //操作类型
	internal TitleStateData TitleData = new TitleStateData(); //称号数据
	internal SC_TitleOperate():base(5122){}	
	internal SC_TitleOperate(GaldevioPacket r):base(5122){ Deserialize(r);}
	internal override void Serialize(GaldevioPacket w){w.Write(Sucess);w.Write(OperateType);TitleData.Serialize(w);}
	internal override void Deserialize(GaldevioPacket r){ Sucess=r.ReadBool();OperateType=r.ReadUInt();TitleData.Deserialize(r);}
}
