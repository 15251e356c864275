/*
 * Keeps a registry of render resources and hands out instances of them. CreateInstance reuses a
 * resource with the same file name from the pending or finished list, or else builds one by its
 * file suffix and queues it by priority. Update is called repeatedly: it starts downloads for at
 * most the first two queued entries and moves at most one finished entry per call to the completed
 * list, then initialises that entry's instances. Init must run before any instance is created,
 * because it builds the empty resource and the parent objects that every creation hangs under.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object=UnityEngine.Object;

internal static class ResourceManager
{
	/// <summary>
	/// One parent instance per EParentType value, indexed by the enum cast to int and filled by
	/// Init.
	/// </summary>
	private static IRenderInstance[] m_ParentObject = new IRenderInstance[(int)EParentType.TypeMax];

	/// <summary>
	/// Resources waiting for or in download; the order matters because Update serves only the front
	/// of the list.
	/// </summary>
	internal static List<IRenderResource> m_ListDownLoading = new List<IRenderResource>();
	private static List<IRenderResource> m_ListComplete = new List<IRenderResource>();
    /// <summary>
    /// Texture instances under CacheRoot, reused by file name in CreateCacheTexture.
    /// </summary>
    private static List<InstanceTexture> m_ListCacheInstance = new List<InstanceTexture>();
	
	/// <summary>
	/// Pre-incremented before each use, so the first resource gets id 2.
	/// </summary>
	private static uint m_uID = 1;

    private static  ResourceEmpty m_EmptyResource;
	
	internal static IRenderInstance GetParent(EParentType eType)
	{
		return m_ParentObject[(int)eType];
	}

	/// <summary>
	/// Needs Init to have run, since m_EmptyResource and the parent table are set there.
	/// </summary>
	internal static IRenderInstance CreateEmptyInstance(string strName, EParentType eParent)
	{
		IRenderInstance pInstance = m_EmptyResource.CreateInstance(m_ParentObject[(int)eParent], true);
		pInstance.GetRenderObject().name = strName;
		return pInstance;
	}
	
	internal static void Init()
	{
        m_EmptyResource = new ResourceEmpty();

        m_EmptyResource.InitAllInstance();

		// RenderRoot and CacheRoot have a null parent, so they sit at the top; CacheRoot is
		// deactivated, so anything placed under it is hidden.
		m_ParentObject[(int)EParentType.RenderRoot] = m_EmptyResource.CreateInstance(null, true);
		m_ParentObject[(int)EParentType.RenderRoot].GetRenderObject().name = "RenderRoot";

		m_ParentObject[(int)EParentType.CacheRoot] = m_EmptyResource.CreateInstance(null, true);
		m_ParentObject[(int)EParentType.CacheRoot].GetRenderObject().name = "CacheRoot";
		m_ParentObject[(int)EParentType.CacheRoot].GetRenderObject().SetActive(false);
	
		// Every type from MapObject up to TypeMax becomes a child of RenderRoot named after its
		// enum value, for example "PlayerNPC".
		for(int i=(int)EParentType.MapObject; i<(int)EParentType.TypeMax; ++i)
		{
			m_ParentObject[i] = CreateEmptyInstance(((EParentType)i).ToString(), EParentType.RenderRoot);
		}
	}

	internal static void CacheResource()
	{
    }

    /// <summary>
    /// Searches the cache newest first for an instance with the same file name; otherwise it
    /// creates one under CacheRoot with bInitDirect false and stores it.
    /// </summary>
    internal static InstanceTexture CreateCacheTexture(string strFileName)
    {
         for (int i = m_ListCacheInstance.Count - 1; i >= 0; --i)
        {
            InstanceTexture pInstance = m_ListCacheInstance[i];
            if (pInstance.GetOwner().GetFileName() == strFileName)
                return pInstance;
        }

        InstanceTexture pTexture = (InstanceTexture)CreateInstance(strFileName, EParentType.CacheRoot, false, false, true, 0, false);
        m_ListCacheInstance.Add(pTexture);

        return pTexture;
    }

    /// <summary>
    /// Resolves the parent from the type table and forwards every option unchanged.
    /// </summary>
    internal static IRenderInstance CreateInstance(string strFileName,
                                                    EParentType eParentType = EParentType.RenderRoot,
                                                    bool bUnloadAsset = false,
                                                    bool bFirstLoad = false,
                                                    bool bInitDirect = true,
                                                    float fPRI = 0.0f,
                                                    bool bLoadDirect = false)
    {
        return CreateInstance(strFileName, m_ParentObject[(int)eParentType], bUnloadAsset, bFirstLoad, bInitDirect, fPRI, bLoadDirect);
    }

	internal static IRenderInstance CreateInstance(string  strFileName, 
												IRenderInstance parent, 
												bool bUnloadAsset = false, 
                                                bool bFirstLoad = false, 
                                                bool bInitDirect = true, 
                                                float fPRI = 0.0f,
                                                bool bLoadDirect = false
                                                 )
	{
        GameFile.SaveUsingFile(strFileName);

		if(strFileName == null)
			strFileName = "";
		
        // Pending resources are checked first, then completed ones; on a match the resource only
        // gets another instance, so a file already registered is not loaded again.
        for (int i = m_ListDownLoading.Count - 1; i >= 0; --i)
        {
			IRenderResource pResource = m_ListDownLoading[i];
			if (pResource.GetFileName() == strFileName)
			{
				return pResource.CreateInstance(parent, bInitDirect);
			}
		}
		
        for (int i = m_ListComplete.Count - 1; i >= 0; --i)
        {
			IRenderResource pResource = m_ListComplete[i];
			if (pResource.GetFileName() == strFileName)
			{
				return pResource.CreateInstance(parent, bInitDirect);
			}
		}

        IRenderResource pRes;

        // The type comes from the last four characters of the name; an unknown suffix still yields
        // a plain resource and an error log rather than an exception.
        switch(GetResourceType(strFileName))
        {
            case EResourceType.Skeleton:
                pRes = new ResourceSkeleton();
                break;

            case EResourceType.SkinMesh:
                pRes = new ResourceSkinMesh();
                break;
    
            case EResourceType.Prefab:
                pRes = new ResourcePrefab();
                break;
    
            case EResourceType.Texture: 
                pRes = new ResourceTexture();
                break;

            case EResourceType.Audio:
                pRes = new ResourceAudio();
                break;
                
            case EResourceType.Material:
                pRes = new ResourceMaterial();
                break;
                
            default:
                pRes = new IRenderResource();
                MainLoop.LogError("无效的资源类型:" + strFileName);
                break;
        }
        
        // Only in the Windows editor is a missing file logged; loading still goes ahead either
        // way.
        if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            if(!File.Exists(PlatformCaller.MakeCShapePath(strFileName)))
            {
                MainLoop.LogError("error find file:" + strFileName);
            }
        }

		pRes.m_uID = ++m_uID;
		pRes.m_fPRI = fPRI;
		pRes.m_bUnloadAssets = bUnloadAsset;
		pRes.SetFileName(strFileName);

        // Direct loads go straight to the complete list and load now; first loads go in front of
        // the first entry that is not yet downloading; all others go after the last entry whose
        // priority is not higher than fPRI.
        if (bLoadDirect)
        {
            m_ListComplete.Add(pRes);
            pRes.LoadDirect();
        }
        else if (bFirstLoad)
        {
            // Example: with entries A and B downloading and C idle, the new resource is inserted
            // at index 2, before C; if every entry is downloading, it is appended.
            int iSize = m_ListDownLoading.Count;
            for (int i = 0; i < iSize; ++i)
            {
                IRenderResource pBuffer = m_ListDownLoading[i];
                if (!pBuffer.m_bDownloading)
                {
                    m_ListDownLoading.Insert(i, pRes);
                    bFirstLoad = false;
                    break;
                }
            }
            
            if(bFirstLoad)
            {
                m_ListDownLoading.Add(pRes);
            }
        }
        else
        {
            // bFirstLoad is reused here as a found flag. Example: with priorities [0, 5, 5, 9] and
            // fPRI 5, the backward scan stops at index 2 and inserts at 3, after the equal ones,
            // so equal priorities keep arrival order. If every priority is higher, the resource
            // goes to the front.
            bFirstLoad = false;
            for (int i = m_ListDownLoading.Count - 1; i >= 0; --i)
            {
                if (m_ListDownLoading[i].m_fPRI <= fPRI)
                {
                    m_ListDownLoading.Insert(i + 1, pRes);
                    bFirstLoad = true;
                    break;
                }
            }

            if (!bFirstLoad)
            {
                m_ListDownLoading.Insert(0, pRes);
            }
        }

        // The instance is created at once even while the resource is still queued; Update later
        // calls InitAllInstance on it.
        return pRes.CreateInstance(parent, bInitDirect);
	}
	
	/// <summary>
	/// Returns the id of the last queued entry, or 0 when the queue is empty. Because of the
	/// priority inserts, the last entry is not always the newest one.
	/// </summary>
	internal static uint GetMaxID()
	{
        if(m_ListDownLoading.Count > 0)
        {
            return m_ListDownLoading[m_ListDownLoading.Count - 1].m_uID;
        }
        else
        {
            return 0;
        }
	}
	
    /// <summary>
    /// An id counts as complete once it is absent from the queue, so an id that was never issued,
    /// or one removed by DestroyResource, also returns true.
    /// </summary>
    internal static bool Complete(uint uID)
    {
        for (int i = m_ListDownLoading.Count - 1; i >= 0;  --i)
        {
            if (m_ListDownLoading[i].m_uID == uID)
                return false;
        }

        return true;
    }

	internal static void Update()
	{
        int iSize = m_ListDownLoading.Count;
        
        if(iSize == 0)
            return;
        
        // Only the first two entries are looked at; each one that has not begun is started, and a
        // count of one looks at just that entry.
        for(int i=0; i<iSize && i<2; ++i)
        {
            IRenderResource pResource = m_ListDownLoading[i];
                
            if(!pResource.m_bDownloading)
            {
                pResource.StartDownload();
            }
            
            // A null WWW is treated as finished. The break limits each call to one completion and
            // keeps the loop from indexing a list that has just shrunk.
            if(pResource.GetWWW() == null || pResource.GetWWW().isDone)
            {
                m_ListComplete.Add(pResource);
				m_ListDownLoading.Remove(pResource);
                pResource.InitAllInstance();
                break;
            }
        }

		return;
	}

    /// <summary>
    /// Removes the resource from both lists; instances already created are not touched here.
    /// </summary>
    internal static void DestroyResource(IRenderResource pResource)
    {
		m_ListDownLoading.Remove(pResource);
		m_ListComplete.Remove(pResource);
    }

	/// <summary>
	/// Example: for "hero.skin" the suffix is "skin", giving SkinMesh. A null name, or one of four
	/// characters or fewer, yields TypeMax.
	/// </summary>
	internal static EResourceType GetResourceType(string strFileName)
	{
		if(strFileName != null && strFileName.Length > 4)
        {
            string str = strFileName.Substring(strFileName.Length - 4);
        
            switch(str)
            {
    			case "bone": return EResourceType.Skeleton;
                case "skin": return EResourceType.SkinMesh;
    			case ".fab": return EResourceType.Prefab;
    			case ".tex": return EResourceType.Texture;
    			case "udio": return EResourceType.Audio;
    			case "rial": return EResourceType.Material;
			}
		}

		return EResourceType.TypeMax;
	}

	internal static int GetLoadingCount()
	{
		return m_ListDownLoading.Count;
	}

    /// <summary>
    /// Includes bLoadDirect resources, since they go straight to the complete list.
    /// </summary>
    internal static int GetAllCount()
	{
		return m_ListDownLoading.Count + m_ListComplete.Count;
	}

	/// <summary>
	/// The values index m_ParentObject and TypeMax is its length, so a new parent type added before
	/// TypeMax is created by Init's loop.
	/// </summary>
	internal enum EParentType
	{
		RenderRoot = 0,
		CacheRoot = 1,
		MapObject = 2,
		PlayerNPC = 3,
		Effect = 4,
		CG = 5,
		UIScene = 6,
		UIObject3D = 7,
		TypeMax = 8,
	}

	/// <summary>
	/// TypeMax also serves as the unknown-type result of GetResourceType.
	/// </summary>
	internal enum EResourceType
	{
		SkinMesh = 0,
		Skeleton = 1,
		Prefab = 2,
		Texture = 3,
		Audio = 4,
		Material = 5,
		TypeMax = 6,
	}
}
