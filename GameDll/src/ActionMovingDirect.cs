/*
 * Moves its owner in a straight line toward a target each frame, stepping by move speed times
 * frame time and stopping once the step reaches the target. For the role object it also plays
 * footstep sounds on a timer. SetTarget must be called to start the move.
 */
using System;
using UnityEngine;

class ActionMovingDirect: IAction 
{
	Vector3 m_vTarget = new Vector3(0.0f, 0.0f, 0.0f);
	float	m_fNextFoot = 0.0f;

	internal void SetTarget(Vector3 vTarget)
	{
		m_vTarget		= vTarget;
		m_bProcessing 	= true;        
	}

    internal override void Init()
    {
		m_bCancelable = true;
		// The first footstep can sound 0.1 seconds after Init.
		m_fNextFoot	= GameRoot.m_fTimeSinceGameStart + 0.1f;

        return;                   
    }   

    internal override void 	ResetAnimation()
    {
		if( m_ObjectOwner.m_ObjectRender.m_RenderConfig != null )
			m_ObjectOwner.m_ObjectRender.PlayAnim("yidong", 0.3f, 0.0f, false);				
    }
	
	internal override void 	End()
	{
	}
	
    internal override void Update()
    { 
		if( m_fNextFoot < GameRoot.m_fTimeSinceGameStart )
		{
			if ( m_ObjectOwner == ObjectManager.m_RoleObject ) {
				AudioManager.Play("audio/yinxiao_foot.wav.audio", false);
				// Only the role object advances the timer, so footsteps repeat every 0.38 seconds
				// for it alone.
				m_fNextFoot = GameRoot.m_fTimeSinceGameStart + 0.38f;
			}
		}
		
		Vector3 kPosition	= m_ObjectOwner.m_Position;	
		Vector3 kDirection 	= m_vTarget - kPosition;
		float fDistance 	= kDirection.magnitude;
		float fOffsetSize 	= m_ObjectOwner.m_fMoveSpeed * GameRoot.m_fTimeSinceLastFrame;
		
		// Clamps the step so it cannot overshoot. Speed 5 and a frame of 0.1 give 0.5; at distance
		// 0.3 the step becomes 0.3 and the move ends.
		if( fOffsetSize > fDistance )
		{  
			fOffsetSize 		= fDistance;
			m_bProcessing 	= false;		
		}
			
		kDirection.Normalize();
		// If the owner is already at the target, Normalize yields a zero vector, so the step is 0.
		float fRealOffsetSize = (kDirection*fOffsetSize).magnitude;
			
		PathManager.MoveSide(m_ObjectOwner.m_Position, kDirection, fRealOffsetSize, ref kPosition);			
		m_ObjectOwner.SetRotation(kPosition);	
		m_ObjectOwner.SetPosition(kPosition, true);						      					 															
	}     
}
