/*
 * Loads Unity asset bundles for render resources and defines a run of network packet classes.
 * IRenderResource fetches a bundle either through a WWW request or straight from GameFile bytes,
 * and hands it to the subclass hook OnDownloadComplete. It then creates the render instances that
 * share it, or defers them while GetDependMaterial returns an array. The resource is torn down
 * when its last instance is removed. ResourceSkinMesh is one such subclass, pulling a skinned mesh
 * object and a bone-name holder out of the bundle. The packet classes carry fixed ids 2048 through
 * 2077, and each writes its fields in the same order its Deserialize reads them, with lists sent
 * as a uint count followed by the elements.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.IO;

/// <summary>
/// One bundle shared by many render instances: m_InstanceList is the set of users, and the resource
/// lives until that list empties in RemoveInstance. Loading goes either StartDownload then
/// InitAllInstance once the request finishes, or the synchronous LoadDirect.
/// </summary>
internal class IRenderResource
{
    /// <summary>
    /// The in-flight request; created by StartDownload and disposed and cleared by InitAllInstance
    /// after the bundle is taken from it.
    /// </summary>
    private WWW m_www;
    internal string m_strFileName;
    /// <summary>
    /// Every instance made by CreateInstance is appended here whether or not it could be created
    /// yet; InitSubInstance later creates all entries still waiting.
    /// </summary>
    internal List<IRenderInstance> m_InstanceList = new List<IRenderInstance>();
    internal float m_fPRI = 0;				// Resource Priority
    internal uint m_uID = 0;
    /// <summary>
    /// Held after loading so RemoveInstance can unload it with true, which also destroys the assets
    /// loaded from it.
    /// </summary>
    private AssetBundle m_Bundle;
    /// <summary>
    /// When set, InitSubInstance unloads the bundle with false right after creating instances,
    /// keeping the already-loaded assets alive for them.
    /// </summary>
    internal bool m_bUnloadAssets = false;
    /// <summary>
    /// Gates immediate creation in CreateInstance; set by InitSubInstance and by LoadDirect.
    /// </summary>
    internal bool m_bComplete = false;
    internal bool m_bDownloading = false;
    internal bool m_bLoadDirect = false;
    /// <summary>
    /// Takes the bundle only when the response has a nonzero size, so an empty or failed download
    /// still calls OnDownloadComplete, but with null; subclasses must tolerate a null bundle. When
    /// GetDependMaterial returns an array, InitSubInstance is not run here and m_bComplete stays
    /// false, so instances wait.
    /// </summary>
    internal void InitAllInstance()
    {
        if (ConfigManager.m_UserData.m_bDebugEnable)
            Debug.Log("InitAllInstance:" + m_strFileName);
        if (m_www != null)
        {
            if (m_www.size > 0)
                m_Bundle = m_www.assetBundle;
            // The AssetBundle obtained from the request stays usable after the WWW is disposed;
            // disposing releases the request's own data.
            m_www.Dispose();
            m_www = null;
        }
        OnDownloadComplete(m_Bundle);
        // A non-null dependency array means instances must not be built yet; CreateInstance checks
        // the same condition, so both paths defer together.
        if (GetDependMaterial() == null)
            InitSubInstance();
    }
    /// <summary>
    /// Marks the resource complete before the loop, then calls Create on every instance registered
    /// so far, including those added while the download was pending.
    /// </summary>
    internal void InitSubInstance()
    {
        m_bComplete = true;
        foreach (IRenderInstance pInstance in m_InstanceList)
        {
            pInstance.Create();
        }
        // Unload(false) drops the bundle's file data but leaves loaded objects such as meshes in
        // memory for the instances that use them.
        if (m_bUnloadAssets && m_Bundle != null)
            m_Bundle.Unload(false);

    }
    /// <summary>
    /// The base returns null, meaning there are no dependencies. An override returning any array,
    /// even an empty one, blocks instance creation in both InitAllInstance and CreateInstance.
    /// </summary>
    internal virtual InstanceMaterial[] GetDependMaterial()
    {
        return null;
    }
    internal void StartDownload()
    {
        m_bDownloading = true;
        m_www = null;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string strPath = Uri.EscapeUriString(PlatformCaller.MakeCShapePath(m_strFileName));
            if (!File.Exists(strPath))
                strPath = Uri.EscapeUriString(Application.streamingAssetsPath + "/" + m_strFileName);
            m_www = new WWW("file://" + strPath);
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Extraction is requested only when the target file is absent, so a file already
                // extracted is reused as is.
                if (!File.Exists(PlatformCaller.MakeCShapePath(m_strFileName)))
                {
                    MainLoop.Log("Extracting:" + m_strFileName);
                    PlatformCaller.CallPlatform("Extract", m_strFileName);
                }
            }
            m_www = new WWW(PlatformCaller.MakeFullPath(m_strFileName));
        }
    }
    internal void SetFileName(string str)
    {
        m_strFileName = str;
    }
    internal string GetFileName()
    {
        return m_strFileName;
    }
    /// <summary>
    /// Synchronous path: reads the bundle bytes through GameFile and builds the bundle in memory on
    /// the spot. Unlike InitSubInstance, it does not call Create on instances already in the list;
    /// only instances made afterwards are created, through CreateInstance.
    /// </summary>
    internal void LoadDirect()
    {
        // Set before the read, so a missing file still leaves the resource marked complete with
        // nothing loaded, and later CreateInstance calls create instances without assets.
        m_bComplete = true;
        m_bLoadDirect = true;
        byte[] nBundle = GameFile.GetFile(m_strFileName, false);
        if (nBundle == null)
        {
            return;
        }
        m_Bundle = AssetBundle.CreateFromMemoryImmediate(nBundle);
        OnDownloadComplete(m_Bundle);
        // The subclass has already pulled its assets in OnDownloadComplete, so the bundle data is
        // released at once while those loaded objects survive.
        m_Bundle.Unload(false);
    }
    internal WWW GetWWW()
    {
        return m_www;
    }
    internal virtual void OnDownloadComplete(AssetBundle assetBundle) { }
    protected virtual IRenderInstance OnCreateInstance() { return new IRenderInstance(); }
    protected virtual void OnDestroy() { }
    /// <summary>
    /// Builds an instance through the OnCreateInstance factory, ties it to this resource and the
    /// given parent, and gives it the identity transform: position at the origin, rotation
    /// (0,0,0,1), scale 1. It is created immediately only when the resource is complete and reports
    /// no dependencies; otherwise it is listed and left for InitSubInstance.
    /// </summary>
    internal IRenderInstance CreateInstance(IRenderInstance parent, bool bInitDirect = true)
    {
        IRenderInstance pInstance = OnCreateInstance();
        pInstance.SetOwner(this);
        pInstance.SetParent(parent);
        pInstance.m_vInitPosition = new Vector3(0, 0, 0);
        // The quaternion with w = 1 and zero x, y, z is the identity rotation, meaning no
        // rotation.
        pInstance.m_vInitRotation = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
        pInstance.m_vInitScale = new Vector3(1, 1, 1);
        // bInitDirect is only stored on the instance here; what Create does with m_bCreateable is
        // up to IRenderInstance.
        pInstance.m_bCreateable = bInitDirect;
        if (m_bComplete)
        {
            if (GetDependMaterial() == null)
                pInstance.Create();
        }
        m_InstanceList.Add(pInstance);
        return pInstance;
    }
    /// <summary>
    /// When the list becomes empty, teardown runs in this order: the subclass OnDestroy, then
    /// ResourceManager.DestroyResource, then a full bundle unload. If the list was already empty,
    /// removing any instance, even one not in it, runs the teardown again.
    /// </summary>
    internal void RemoveInstance(IRenderInstance pInstance)
    {
        m_InstanceList.Remove(pInstance);
        if (m_InstanceList.Count == 0)
        {
            OnDestroy();
            ResourceManager.DestroyResource(this);
            if (this.m_Bundle != null)
            {
                // Unload(true) destroys every object loaded from the bundle as well, so no
                // instance may still use them at this point.
                m_Bundle.Unload(true);
                m_Bundle = null;
            }
        }
    }
};
/// <summary>
/// Resource whose bundle holds an object named "skin" and a StringHolder named "bonenames"; its
/// instances are InstanceSkinMesh, which can read both through the getters.
/// </summary>
internal class ResourceSkinMesh : IRenderResource
{
    private GameObject m_Mesh;
    private StringHolder m_BoneName;
    internal GameObject GetMeshObject()
    {
        return m_Mesh;
    }

    internal StringHolder GetBoneName()
    {
        return m_BoneName;
    }

    /// <summary>
    /// The as-casts yield null when an asset is missing or has another type; a null bundle leaves
    /// both fields unchanged.
    /// </summary>
    internal override void OnDownloadComplete(AssetBundle assetBundle)
    {
        if (assetBundle != null)
        {
            m_Mesh = assetBundle.Load("skin", typeof(GameObject)) as GameObject;
            m_BoneName = assetBundle.Load("bonenames", typeof(StringHolder)) as StringHolder;
        }
    }
    protected override IRenderInstance OnCreateInstance()
    {
        return new InstanceSkinMesh();
    }
    /// <summary>
    /// These objects are assets loaded from the bundle rather than scene copies, so
    /// DestroyImmediate needs its allow-destroying-assets flag set to true to remove them.
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_Mesh != null)
            GameObject.DestroyImmediate(m_Mesh, true);
        if (m_BoneName != null)
            GameObject.DestroyImmediate(m_BoneName, true);
    }
};

/// <summary>
/// Packet 2048: a uint flag followed by a target id string.
/// </summary>
internal class CS_OpenJdxl : ISerializePacket
{
    internal uint isOpenUI;
    internal string targetid = "";
    internal CS_OpenJdxl()
        : base(2048)
    {

    }
    internal CS_OpenJdxl(GaldevioPacket r)
        : base(2048)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(isOpenUI);
        w.Write(targetid);

    }
    internal override void Deserialize(GaldevioPacket r)
    {
        isOpenUI = r.ReadUInt();
        targetid = r.ReadString();
    }
}
/// <summary>
/// Packet 2049. Its wire order is isOpenUI, targetid, friendtimes, openui, then the land list,
/// which is not the order the fields are declared in.
/// </summary>
internal class SC_OpenJdxl : ISerializePacket
{
    internal string targetid = "";
    internal uint isOpenUI;
    internal uint friendtimes;
    internal byte openui;
    internal List<LandInfo> landlist = new List<LandInfo>();
    internal SC_OpenJdxl()
        : base(2049)
    {

    }
    internal SC_OpenJdxl(GaldevioPacket r)
        : base(2049)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(isOpenUI);
        w.Write(targetid);
        w.Write(friendtimes);
        w.Write(openui);
        // Count first, then the records; three lands go out as the uint 3 followed by three
        // LandInfo bodies.
        w.Write((uint)landlist.Count);
        foreach (LandInfo oneinfo in landlist)
        {
            oneinfo.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        isOpenUI = r.ReadUInt();
        targetid = r.ReadString();
        friendtimes = r.ReadUInt();
        openui = r.ReadByte();
        uint size = r.ReadUInt();
        // Elements are appended to the existing list without clearing it, so deserializing twice
        // into one object accumulates entries.
        for (uint i = 0; i < size; i++)
        {
            LandInfo oneinfo = new LandInfo();
            oneinfo.Deserialize(r);
            landlist.Add(oneinfo);
        }
    }
}
/// <summary>
/// Packet 2050: target id string, then landid as a uint.
/// </summary>
internal class CS_OpenJdxlLand : ISerializePacket
{
    internal string targetid = "";
    internal uint landid;
    internal CS_OpenJdxlLand()
        : base(2050)
    {

    }
    internal CS_OpenJdxlLand(GaldevioPacket r)
        : base(2050)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(targetid);
        w.Write(landid);

    }
    internal override void Deserialize(GaldevioPacket r)
    {
        targetid = r.ReadString();
        landid = r.ReadUInt();
    }
}
/// <summary>
/// Packet 2051 carries two count-prefixed lists with guid, tplevel and timetype between them, so
/// the event list must be read in full before guid can be read.
/// </summary>
internal class SC_OpenJdxlLand : ISerializePacket
{
    /// <summary>
    /// landid is a single byte on this packet, while CS_OpenJdxlLand sends it as a uint; each class
    /// reads and writes its own width.
    /// </summary>
    internal byte landid;
    internal int lefttime;
    internal int nexttime;
    internal byte bd;
    internal uint wjdefineid;
    internal List<JDXL_Eevent> eventlist = new List<JDXL_Eevent>();
    internal string guid = "";
    internal byte tplevel;
    internal byte timetype;
    internal List<OneReward> enclist = new List<OneReward>();
    internal SC_OpenJdxlLand()
        : base(2051)
    {

    }
    internal SC_OpenJdxlLand(GaldevioPacket r)
        : base(2051)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(landid);
        w.Write(lefttime);
        w.Write(nexttime);
        w.Write(bd);
        w.Write(wjdefineid);
        w.Write((uint)eventlist.Count);
        foreach (JDXL_Eevent oneinfo in eventlist)
        {
            oneinfo.Serialize(w);
        }
        w.Write(guid);
        w.Write(tplevel);
        w.Write(timetype);
        w.Write((uint)enclist.Count);
        foreach (OneReward oneinfo in enclist)
        {
            oneinfo.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        landid = r.ReadByte();
        lefttime = r.ReadInt();
        nexttime = r.ReadInt();
        bd = r.ReadByte();
        wjdefineid = r.ReadUInt();
        uint size = r.ReadUInt();
        for (uint i = 0; i < size; i++)
        {
            JDXL_Eevent oneinfo = new JDXL_Eevent();
            oneinfo.Deserialize(r);
            eventlist.Add(oneinfo);
        }
        guid = r.ReadString();
        tplevel = r.ReadByte();
        timetype = r.ReadByte();
        // size is reused for the second list's count, which is read only after the three fields
        // that follow the first list.
        size = r.ReadUInt();
        for (uint i = 0; i < size; i++)
        {
            OneReward oneinfo = new OneReward();
            oneinfo.Deserialize(r);
            enclist.Add(oneinfo);
        }
    }
}
/// <summary>
/// Packet 2052: target id string followed by a one-byte landid.
/// </summary>
internal class CS_ZhenYaBaoDao : ISerializePacket
{
    internal string targetid = "";
    internal byte landid;
    internal CS_ZhenYaBaoDao()
        : base(2052)
    {

    }
    internal CS_ZhenYaBaoDao(GaldevioPacket r)
        : base(2052)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(targetid);
        w.Write(landid);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        targetid = r.ReadString();
        landid = r.ReadByte();
    }
}
/// <summary>
/// Packet 2053: three single bytes, then the guid string.
/// </summary>
internal class CS_JinDiXiuLian : ISerializePacket
{
    internal byte landid;
    internal byte xltype;
    internal byte timetype;
    internal string guid = "";
    internal CS_JinDiXiuLian()
        : base(2053)
    {

    }
    internal CS_JinDiXiuLian(GaldevioPacket r)
        : base(2053)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(landid);
        w.Write(xltype);
        w.Write(timetype);
        w.Write(guid);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        landid = r.ReadByte();
        xltype = r.ReadByte();
        timetype = r.ReadByte();
        guid = r.ReadString();
    }
}
/// <summary>
/// Packet 2054: a lone landid byte.
/// </summary>
internal class CS_GetJinDiEnc : ISerializePacket
{
    internal byte landid;
    internal CS_GetJinDiEnc()
        : base(2054)
    {

    }
    internal CS_GetJinDiEnc(GaldevioPacket r)
        : base(2054)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(landid);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        landid = r.ReadByte();
    }
}
/// <summary>
/// Packet 2055, with the same one-byte layout as 2054 and only the id telling them apart.
/// </summary>
internal class CS_GainJinDi : ISerializePacket
{
    internal byte landid;
    internal CS_GainJinDi()
        : base(2055)
    {

    }
    internal CS_GainJinDi(GaldevioPacket r)
        : base(2055)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(landid);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        landid = r.ReadByte();
    }
}
/// <summary>
/// Packet 2056: a landid byte followed by a count-prefixed OneReward list.
/// </summary>
internal class SC_GainJinDi : ISerializePacket
{
    internal byte landid;
    internal List<OneReward> RewardList = new List<OneReward>();
    internal SC_GainJinDi()
        : base(2056)
    {

    }
    internal SC_GainJinDi(GaldevioPacket r)
        : base(2056)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(landid);
        w.Write((uint)RewardList.Count);
        foreach (OneReward oneinfo in RewardList)
        {
            oneinfo.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        landid = r.ReadByte();
        uint size = r.ReadUInt();
        for (uint i = 0; i < size; i++)
        {
            OneReward oneinfo = new OneReward();
            oneinfo.Deserialize(r);
            RewardList.Add(oneinfo);
        }
    }
}
/// <summary>
/// Packet 2057 has an empty body; the packet id alone carries the request.
/// </summary>
internal class CS_OpenFriendList : ISerializePacket
{
    internal CS_OpenFriendList()
        : base(2057)
    {

    }
    internal CS_OpenFriendList(GaldevioPacket r)
        : base(2057)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// Packet 2058: a count-prefixed list of OneFriend records.
/// </summary>
internal class SC_OpenFriendList : ISerializePacket
{
    internal List<OneFriend> friendlandlist = new List<OneFriend>();
    internal SC_OpenFriendList()
        : base(2058)
    {

    }
    internal SC_OpenFriendList(GaldevioPacket r)
        : base(2058)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)friendlandlist.Count);
        foreach (OneFriend oneinfo in friendlandlist)
        {
            oneinfo.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        uint size = r.ReadUInt();
        for (uint i = 0; i < size; i++)
        {
            OneFriend oneinfo = new OneFriend();
            oneinfo.Deserialize(r);
            friendlandlist.Add(oneinfo);
        }
    }
}
/// <summary>
/// Packet 2059: a single uint.
/// </summary>
internal class SC_ZhenYaBaoDao : ISerializePacket
{
    internal uint unbind;
    internal SC_ZhenYaBaoDao()
        : base(2059)
    {

    }
    internal SC_ZhenYaBaoDao(GaldevioPacket r)
        : base(2059)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(unbind);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        unbind = r.ReadUInt();
    }
}
/// <summary>
/// Packet 2060: a uint count, then that many strings, each written and read by GaldevioPacket's own
/// string format.
/// </summary>
internal class SC_XiuLianPartnerList : ISerializePacket
{
    internal List<string> partnerlist = new List<string>();
    internal SC_XiuLianPartnerList()
        : base(2060)
    {

    }
    internal SC_XiuLianPartnerList(GaldevioPacket r)
        : base(2060)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)partnerlist.Count);
        foreach (string oneinfo in partnerlist)
        {
            w.Write(oneinfo);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        uint size = r.ReadUInt();
        for (uint i = 0; i < size; i++)
        {
            partnerlist.Add(r.ReadString());
        }
    }
}
/// <summary>
/// Packet 2061, with an empty body.
/// </summary>
internal class CS_JdxlShowAllEnc : ISerializePacket
{
    internal CS_JdxlShowAllEnc()
        : base(2061)
    {

    }
    internal CS_JdxlShowAllEnc(GaldevioPacket r)
        : base(2061)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// Packet 2062: a count-prefixed OneReward list.
/// </summary>
internal class SC_JdxlShowAllEnc : ISerializePacket
{
    internal List<OneReward> enclist = new List<OneReward>();
    internal SC_JdxlShowAllEnc()
        : base(2062)
    {

    }
    internal SC_JdxlShowAllEnc(GaldevioPacket r)
        : base(2062)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)enclist.Count);
        foreach (OneReward oneinfo in enclist)
        {
            oneinfo.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        uint size = r.ReadUInt();
        for (uint i = 0; i < size; i++)
        {
            OneReward oneinfo = new OneReward();
            oneinfo.Deserialize(r);
            enclist.Add(oneinfo);
        }
    }
}
/// <summary>
/// Packet 2063, with an empty body.
/// </summary>
internal class CS_JdxlGetAllEnc : ISerializePacket
{
    internal CS_JdxlGetAllEnc()
        : base(2063)
    {

    }
    internal CS_JdxlGetAllEnc(GaldevioPacket r)
        : base(2063)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// Packet 2064: a uint count followed by one byte per land, so two lands take the 4-byte count plus
/// 2 bytes if uint is written as four bytes.
/// </summary>
internal class SC_JdxlGetAllEnc : ISerializePacket
{
    internal List<byte> landlist = new List<byte>();
    internal SC_JdxlGetAllEnc()
        : base(2064)
    {

    }
    internal SC_JdxlGetAllEnc(GaldevioPacket r)
        : base(2064)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)landlist.Count);
        foreach (byte onelist in landlist)
        {
            w.Write(onelist);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        uint size = r.ReadUInt();
        for (uint i = 0; i < size; i++)
        {
            landlist.Add(r.ReadByte());
        }
    }
}
/// <summary>
/// Packet 2065: a count-prefixed LandRecord list.
/// </summary>
internal class CS_JdxlSaveReocrd : ISerializePacket
{
    internal List<LandRecord> recordlist = new List<LandRecord>();
    internal CS_JdxlSaveReocrd()
        : base(2065)
    {

    }
    internal CS_JdxlSaveReocrd(GaldevioPacket r)
        : base(2065)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)recordlist.Count);
        foreach (LandRecord oneinfo in recordlist)
        {
            oneinfo.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        uint size = r.ReadUInt();
        for (uint i = 0; i < size; i++)
        {
            LandRecord oneinfo = new LandRecord();
            oneinfo.Deserialize(r);
            recordlist.Add(oneinfo);
        }
    }
}
/// <summary>
/// Packet 2066, with an empty body.
/// </summary>
internal class SC_JdxlSaveReocrd : ISerializePacket
{
    internal SC_JdxlSaveReocrd()
        : base(2066)
    {

    }
    internal SC_JdxlSaveReocrd(GaldevioPacket r)
        : base(2066)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// Packet 2067, with the same LandRecord list layout as 2065.
/// </summary>
internal class CS_JdxlYiJiXiuLian : ISerializePacket
{
    internal List<LandRecord> recordlist = new List<LandRecord>();
    internal CS_JdxlYiJiXiuLian()
        : base(2067)
    {

    }
    internal CS_JdxlYiJiXiuLian(GaldevioPacket r)
        : base(2067)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)recordlist.Count);
        foreach (LandRecord oneinfo in recordlist)
        {
            oneinfo.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        uint size = r.ReadUInt();
        for (uint i = 0; i < size; i++)
        {
            LandRecord oneinfo = new LandRecord();
            oneinfo.Deserialize(r);
            recordlist.Add(oneinfo);
        }
    }
}
/// <summary>
/// Packet 2068, with an empty body.
/// </summary>
internal class SC_JdxlYiJiXiuLian : ISerializePacket
{
    internal SC_JdxlYiJiXiuLian()
        : base(2068)
    {

    }
    internal SC_JdxlYiJiXiuLian(GaldevioPacket r)
        : base(2068)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// Packet 2069, with an empty body.
/// </summary>
internal class CS_GetGroupBuyNum : ISerializePacket
{
    internal CS_GetGroupBuyNum()
        : base(2069)
    {

    }
    internal CS_GetGroupBuyNum(GaldevioPacket r)
        : base(2069)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// Packet 2070: a count-prefixed stGroupBuyItem list.
/// </summary>
internal class SC_GetGroupBuyNum : ISerializePacket
{
    internal List<stGroupBuyItem> List = new List<stGroupBuyItem>();
    internal SC_GetGroupBuyNum()
        : base(2070)
    {

    }
    internal SC_GetGroupBuyNum(GaldevioPacket r)
        : base(2070)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)List.Count);
        foreach (stGroupBuyItem oneinfo in List)
        {
            oneinfo.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        uint size = r.ReadUInt();
        for (uint i = 0; i < size; i++)
        {
            stGroupBuyItem oneinfo = new stGroupBuyItem();
            oneinfo.Deserialize(r);
            List.Add(oneinfo);
        }
    }
}
/// <summary>
/// Packet 2071, with an empty body.
/// </summary>
internal class CS_GetGroupBuyData : ISerializePacket
{
    internal CS_GetGroupBuyData()
        : base(2071)
    {

    }
    internal CS_GetGroupBuyData(GaldevioPacket r)
        : base(2071)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
/// <summary>
/// Packet 2072: two uints and a float, then a count-prefixed stGroupBuyItem list and a
/// count-prefixed list of raw uints.
/// </summary>
internal class SC_GetGroupBuyData : ISerializePacket
{
    internal uint EndTime;
    internal uint EncEndTime;
    internal float MaxTGJUseRate;
    internal List<stGroupBuyItem> CountList = new List<stGroupBuyItem>();
    internal List<uint> AchievementList = new List<uint>();
    internal SC_GetGroupBuyData()
        : base(2072)
    {

    }
    internal SC_GetGroupBuyData(GaldevioPacket r)
        : base(2072)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(EndTime);
        w.Write(EncEndTime);
        w.Write(MaxTGJUseRate);
        w.Write((uint)CountList.Count);
        foreach (stGroupBuyItem oneinfo in CountList)
        {
            oneinfo.Serialize(w);
        }
        w.Write((uint)AchievementList.Count);
        foreach (uint onelist in AchievementList)
        {
            w.Write(onelist);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        EndTime = r.ReadUInt();
        EncEndTime = r.ReadUInt();
        // Read with ReadFloat to match the float overload Serialize picks for MaxTGJUseRate; any
        // other read width would shift every following field.
        MaxTGJUseRate = r.ReadFloat();
        uint size = r.ReadUInt();
        for (uint i = 0; i < size; i++)
        {
            stGroupBuyItem oneinfo = new stGroupBuyItem();
            oneinfo.Deserialize(r);
            CountList.Add(oneinfo);
        }
        // The second count follows directly after the last stGroupBuyItem body.
        size = r.ReadUInt();
        for (uint i = 0; i < size; i++)
        {
            AchievementList.Add(r.ReadUInt());
        }
    }
}
/// <summary>
/// Packet 2073: a single uint product id.
/// </summary>
internal class CS_GroupBuyProduct : ISerializePacket
{
    internal uint ProductID;
    internal CS_GroupBuyProduct()
        : base(2073)
    {

    }
    internal CS_GroupBuyProduct(GaldevioPacket r)
        : base(2073)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(ProductID);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        ProductID = r.ReadUInt();
    }
}
/// <summary>
/// Packet 2074: ProductID, a bool, then four uints.
/// </summary>
internal class SC_GroupBuyProduct : ISerializePacket
{
    internal uint ProductID;
    internal bool Success;
    internal uint Unbind;
    internal uint TGJ;
    internal uint TotalTGJF;
    internal uint TotalTGJ;
    internal SC_GroupBuyProduct()
        : base(2074)
    {

    }
    internal SC_GroupBuyProduct(GaldevioPacket r)
        : base(2074)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(ProductID);
        // The bool is written between two uint fields, so it takes up whatever width
        // GaldevioPacket uses for a bool on both ends.
        w.Write(Success);
        w.Write(Unbind);
        w.Write(TGJ);
        w.Write(TotalTGJF);
        w.Write(TotalTGJ);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        ProductID = r.ReadUInt();
        Success = r.ReadBool();
        Unbind = r.ReadUInt();
        TGJ = r.ReadUInt();
        TotalTGJF = r.ReadUInt();
        TotalTGJ = r.ReadUInt();
    }
}
/// <summary>
/// Packet 2075: a single uint.
/// </summary>
internal class CS_GetGroupBuyAchievement : ISerializePacket
{
    internal uint TGJF;
    internal CS_GetGroupBuyAchievement()
        : base(2075)
    {

    }
    internal CS_GetGroupBuyAchievement(GaldevioPacket r)
        : base(2075)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(TGJF);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        TGJF = r.ReadUInt();
    }
}
/// <summary>
/// Packet 2076: a uint followed by a bool.
/// </summary>
internal class SC_GetGroupBuyAchievement : ISerializePacket
{
    internal uint TGJF;
    internal bool Success;
    internal SC_GetGroupBuyAchievement()
        : base(2076)
    {

    }
    internal SC_GetGroupBuyAchievement(GaldevioPacket r)
        : base(2076)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(TGJF);
        w.Write(Success);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        TGJF = r.ReadUInt();
        Success = r.ReadBool();
    }
}

/// <summary>
/// Packet 2077, with an empty body.
/// </summary>
internal class CS_StarWarOpenDlg : ISerializePacket
{
    internal CS_StarWarOpenDlg()
        : base(2077)
    {

    }
    internal CS_StarWarOpenDlg(GaldevioPacket r)
        : base(2077)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
