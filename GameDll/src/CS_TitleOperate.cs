/// <summary>
/// Carries a title operation request: an operation type and a title ID, written and read as two
/// uints in that order.
/// </summary>
internal class CS_TitleOperate:ISerializePacket{ //CG消息内容等用 大类ID command 
	internal uint OperateType;
	internal uint titleID;
	internal CS_TitleOperate():base(5121){}	
	internal CS_TitleOperate(GaldevioPacket r):base(5121){ Deserialize(r);}
	internal override void Serialize(GaldevioPacket w){w.Write(OperateType);w.Write(titleID);}
	internal override void Deserialize(GaldevioPacket r){ OperateType=r.ReadUInt();titleID=r.ReadUInt();}
}
