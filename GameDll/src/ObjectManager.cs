/*
 * Keeps a static list of scene objects and the player's own role object, and handles creating,
 * finding, picking, updating, hiding and deleting them. CreateObject adds to m_GameObjects, which
 * every lookup, Update, SetVisible and delete call then works on. SetVisible also stores the
 * default visibility that later CreateObject calls apply. CacheRoleRender keeps render instances
 * for the role's model and skin ready under the cache root, replacing them only when the role's
 * file names change.
 */
using System.Collections.Generic;
using UnityEngine;

class ObjectManager
{
    internal enum ObjectType
    {
        Player = 0,         // 玩家
        Fighter,            // 战斗中的玩家
        NPC,                // NPC
    }

    // 玩家自己
    internal static SceneObject m_RoleObject = null;
    // 所有对象列表
    internal static List<SceneObject> m_GameObjects = new List<SceneObject>();
    // 默认可见性设置
    internal static bool m_bDefaultVisible = true;

    /// <summary>
    /// Cached render instances for the role's main model and skin; only CacheRoleInstance replaces
    /// or destroys them.
    /// </summary>
    internal static IRenderInstance m_CacheRoleMain = null;
    internal static IRenderInstance m_CacheRoleSkin = null;

    /// <summary>
    /// Keeps the instance if it already comes from strFileName; otherwise it destroys the old one
    /// and creates one from the new name, so a null or empty name leaves the slot null.
    /// </summary>
    static private void CacheRoleInstance(ref IRenderInstance instance, string strFileName)
    {
        if (instance == null || instance.GetOwner().GetFileName() != strFileName)
        {
            if (instance != null)
            {
                instance.Destroy();
                instance = null;
            }

            if (strFileName != null && strFileName.Length > 0)
            {
                instance = ResourceManager.CreateInstance(strFileName, ResourceManager.EParentType.CacheRoot, false, false, true);
            }
        }
    }

    internal static void CacheRoleRender()
    {
        if (m_RoleObject != null && m_RoleObject.m_ObjectRender.m_RenderConfig != null)
        {
            RenderConfig.Render render = m_RoleObject.m_ObjectRender.m_RenderConfig;

            // A Fighter role caches its battle model file, any other type caches the normal model
            // file.
            string strMainFileName = m_RoleObject.m_Type == ObjectType.Fighter ? render.m_strBattleFileName : render.m_strFileName;
            CacheRoleInstance(ref m_CacheRoleMain, strMainFileName);
            CacheRoleInstance(ref m_CacheRoleSkin, render.m_strSkin);
        }
    }

    //按对象的唯一Id获得对象
    internal static SceneObject GetObjectById(string objectId)
    {
        // The scan runs from the end, so if two objects share an id the one added last is found.
        for (int i = m_GameObjects.Count - 1; i >= 0; i--)
        {
            SceneObject otherObject = m_GameObjects[i];
            if (otherObject.m_ObjectID == objectId)
            {
                return otherObject;
            }
        }
        return null;
    }

    //按对象名获得对象
    internal static SceneObject GetObjectByName(string strName)
    {
        for (int i = m_GameObjects.Count - 1; i >= 0; i--)
        {
            SceneObject otherObject = m_GameObjects[i];
            if (otherObject.m_strObjectName == strName)
            {
                return otherObject;
            }
        }
        return null;
    }

    // 检查objFind是否是objParent的子节点或相同
    internal static bool IsChild(UnityEngine.GameObject objParent, UnityEngine.GameObject objFind)
    {
        // Depth-first search of the whole transform subtree; objParent itself counts as a match.
        if (objParent == objFind)
        {
            return true;
        }
        else
        {
            int iCount = objParent.transform.childCount;
            for (int i = iCount - 1; i >= 0; i--)
            {
                UnityEngine.Transform transChild = objParent.transform.GetChild(i);
                if (IsChild(transChild.gameObject, objFind))
                {
                    return true;
                }
            }
            return false;
        }
    }

    // 检查gameObject的UIObject
    internal static SceneObject GetObjectByGameObject(UnityEngine.GameObject gameObject)
    {
        for (int i = m_GameObjects.Count - 1; i >= 0; i--)
        {
            SceneObject otherObject = m_GameObjects[i];
            // Objects with no render parent or render object are skipped, since there is no
            // hierarchy to search.
            if (otherObject.m_ObjectRender.m_RendererParent != null && otherObject.m_ObjectRender.m_RendererParent.GetRenderObject() != null)
            {
                if (IsChild(otherObject.m_ObjectRender.m_RendererParent.GetRenderObject(), gameObject))
                {
                    return otherObject;
                }
            }
        }
        return null;
    }

    // 射线检测
    internal static SceneObject IntersectObject(Ray ray)
    {
        // NPCs are picked only when no other object is hit: a player hit at distance 10 wins over
        // an NPC hit at distance 3.
        RaycastHit rayhit = new RaycastHit();

        SceneObject pSceneObj = null;

        float minDistance = float.MaxValue;

        int i = m_GameObjects.Count - 1;
        for (; i >= 0; --i)
        {
            SceneObject obj = m_GameObjects[i];

            if (obj.m_Type != ObjectType.NPC
                && obj.m_ObjectRender.Raycast(ray, ref rayhit))
            {
                if (rayhit.distance < minDistance)
                {
                    minDistance = rayhit.distance;

                    pSceneObj = obj;
                }
            }
        }

        // minDistance still at MaxValue means the first pass hit nothing.
        if (minDistance < float.MaxValue)
        {
            return pSceneObj;
        }

        // Second pass over NPCs only, keeping the closest hit; returns null if none is hit.
        i = m_GameObjects.Count - 1;
        for (; i >= 0; --i)
        {
            SceneObject obj = m_GameObjects[i];

            if (obj.m_Type == ObjectType.NPC
                && obj.m_ObjectRender.Raycast(ray, ref rayhit))
            {
                if (rayhit.distance < minDistance)
                {
                    minDistance = rayhit.distance;

                    pSceneObj = obj;
                }
            }
        }

        return pSceneObj;
    }

    //创建一个对象
    internal static SceneObject CreateObject(string id, string strName, ObjectType eType, uint uQuality = 1, bool bAddToList = true)
    {
        // For an id that already exists, the error is logged and the existing object is returned
        // unchanged, ignoring the new name, type and quality.
        SceneObject obj = GetObjectById(id);
        if (obj == null)
        {
            obj = new SceneObject();

            obj.m_Type = eType;
            obj.m_ObjectID = id;
            obj.m_strObjectName = strName;
            obj.m_uQuality = uQuality;
            obj.Init();

            // Init runs before the visibility is applied, using the default last set by
            // SetVisible.
            obj.SetVisible(m_bDefaultVisible);

            // An object not added to the list is not found by lookups, updated, picked or removed
            // by DeleteAllObject.
            if (bAddToList)
            {
                m_GameObjects.Add(obj);
            }
        }
        else
        {
            MainLoop.LogError("ExistObject:" + id + ":" + strName);
        }

        return obj;
    }

    //删除所有对象
    internal static void DeleteAllObject()
    {
        // Each object is destroyed before it leaves the list.
        while (m_GameObjects.Count > 0)
        {
            m_GameObjects[0].Destroy();
            m_GameObjects.RemoveAt(0);
        }

        m_GameObjects.Clear();
        // The role reference is cleared, but the cached role render instances are kept.
        m_RoleObject = null;
    }

    internal static void DeleteObject(string objectId)
    {
        SceneObject obj = GetObjectById(objectId);
        if (obj != null)
        {
            DeleteObject(obj);
        }
    }

    internal static void DeleteObject(SceneObject obj)
    {
        // Removed from the list first, then destroyed.
        m_GameObjects.Remove(obj);
        obj.Destroy();
    }

    internal static void Update()
    {
        // Iterating backwards means an object removing itself from the list during its Update does
        // not shift the objects still to be visited.
        for (int i = m_GameObjects.Count - 1; i >= 0; i--)
        {
            SceneObject otherObject = m_GameObjects[i];
            otherObject.Update();
        }
    }

    //显式设置显示或者隐藏
    internal static void SetVisible(bool bVisible)
    {
        for (int i = m_GameObjects.Count - 1; i >= 0; i--)
        {
            m_GameObjects[i].SetVisible(bVisible);
        }
        // Stored so objects created later get the same visibility.
        m_bDefaultVisible = bVisible;
    }

    internal static int GetVisiblePlayerCount()
    {
        int iCount = 0;
        for (int i = m_GameObjects.Count - 1; i >= 0; i--)
        {
            SceneObject obj = m_GameObjects[i];
            // Counts objects of every type that are both visible and visible by config.
            if (obj.m_bVisible && obj.m_bConfigVisible)
            {
                ++iCount;
            }
        }

        return iCount;
    }

    /// <summary>
    /// Does nothing.
    /// </summary>
    internal static void UpdateObjectVisibleSetting()
    {
    }
}
