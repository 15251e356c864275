/// <summary>
/// Whether one module (EModule / EGlobal_Module value) is switched on.
/// </summary>
internal class ModuleStatue
{
	internal int moduleEnum;
	internal bool isopen;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(moduleEnum);
		w.Write(isopen);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		moduleEnum = r.ReadInt();
		isopen = r.ReadBool();
	}
}
