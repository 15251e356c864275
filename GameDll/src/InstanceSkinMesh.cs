using UnityEngine;

/// <summary>
/// Render instance that clones its owner's mesh GameObject when it is created and removes that
/// clone when it is destroyed or when DestroyGameObject is called.
/// </summary>
class InstanceSkinMesh : IRenderInstance
{
	protected override void OnCreate ()
	{
		GameObject pMeshObject = ((ResourceSkinMesh)m_pOwner).GetMeshObject();

		// With no mesh object from the owner, nothing is assigned here, so there is no clone to
		// destroy later.
		if(pMeshObject != null)
			m_RenderObject = GameObject.Instantiate(pMeshObject);
	}

	protected override void OnDestroy ()
	{
		if(m_RenderObject != null)
		{
			GameObject.DestroyImmediate(m_RenderObject, true);
			// Clearing the field turns a second destroy call into a no-op.
			m_RenderObject = null;
		}
	}

	internal void DestroyGameObject()
	{
		if(m_RenderObject != null)
		{
            GameObject.DestroyImmediate(m_RenderObject, true);
			m_RenderObject = null;
		}
	}
}
