/*
 * Returns the texture held by its owning ResourceTexture. Its create and destroy hooks do nothing.
 */
using UnityEngine;

internal class InstanceTexture : IRenderInstance
{
	internal Texture2D GetTexture()
	{
		return (m_pOwner as ResourceTexture).m_Texture;
	}
	protected override void OnCreate() { }
	protected override void OnDestroy() { }
}
