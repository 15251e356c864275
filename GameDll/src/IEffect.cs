/*
 * Base for the effect kinds, holding the type, id, direction override, start time, speed and
 * battle flag that subclasses read in Init and Update.
 */
using UnityEngine;

internal abstract class IEffect
{
	internal enum EEffectType
	{
		NormalEffect,
		EffectArray,
		EffectAudio,
		EffectShakeCamera,
		EffectRandom,
		TypeMax
	}

	internal EEffectType m_Type;

	internal uint m_uEffectID;

	internal Quaternion m_qRot;

	internal float m_fStartTime;

	internal float m_fSpeed;

	internal float m_fAdjustTime;

	internal bool m_bBattleEffect;

	internal abstract void Init();

	internal abstract void Destroy();

	internal abstract bool Update();

	internal void SetDirection(Vector3 vDir)
	{
		// A zero vector stays zero after normalizing, so passing it leaves m_qRot unchanged.
		vDir.Normalize();
		if (vDir != Vector3.zero)
		{
			m_qRot = Quaternion.LookRotation(vDir);
		}
	}

	internal virtual void SetLayer(int nLayer)
	{
	}

	internal virtual void SetSpeed(float fSpeed)
	{
		m_fSpeed = fSpeed;
	}
}
