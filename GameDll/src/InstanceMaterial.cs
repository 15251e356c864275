/*
 * When created, assigns the owning material resource's material to the named object in the prefab;
 * with no prefab it does nothing.
 */
using UnityEngine;

internal class InstanceMaterial : IRenderInstance
{
    internal string m_strObjectName;
    internal ResourcePrefab m_Prefab;

    #region IRenderInterface
    protected override void OnCreate()
    {
        if (m_Prefab != null)
        {
            m_Prefab.SetObjectMaterial(m_strObjectName, (m_pOwner as ResourceMaterial).m_Material);
        }
    }

    protected override void OnDestroy()
    {
    }
    #endregion
}
