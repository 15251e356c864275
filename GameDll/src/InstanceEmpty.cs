/*
 * Minimal instance whose OnCreate builds a bare empty GameObject as a grouping node, and whose
 * OnDestroy destroys it.
 */
using UnityEngine;

// 组结构的最基础占位
class InstanceEmpty : IRenderInstance
{
    protected override void OnCreate()
    {
        m_RenderObject = new GameObject("emptyinstance");
    }

    protected override void OnDestroy()
    {
        if (m_RenderObject != null)
        {
            GameObject.DestroyObject(m_RenderObject);
        }
    }
}
