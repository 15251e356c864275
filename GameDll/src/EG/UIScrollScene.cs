/*
 * Shows a horizontally scrolling row of 3D render instances laid out in UI units. AddObject
 * creates each instance, moves its position from a centre origin to a left/top origin, and grows
 * the scroll range. OnUpdate moves every instance whenever the slider moves or a bob animation
 * runs. A press picks the nearest hit object that has user data and enlarges every entry sharing
 * that user data. A release restores their scale and, unless the gesture counted as a scroll,
 * raises the callback if the release still hits the pressed object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;
namespace EG
{
	class UIScrollScene : UIObject
	{
		/// <summary>
		/// One placed object; m_vPosition holds the converted UI position and m_vScale the resting
		/// scale restored on release.
		/// </summary>
		internal class ObjectInstance
		{
			internal string			m_strName;
			internal Vector3			m_vScale;
			internal Vector3			m_vPosition;
			/// <summary>
			/// Multiplier on m_vScale while the object's group is pressed; 1 leaves it unchanged.
			/// </summary>
			internal float			m_fClickScale;


			internal IRenderInstance	m_Instance;
			/// <summary>
			/// Zero or less turns the vertical bob off; otherwise the bob cycle is timed from this
			/// game time.
			/// </summary>
			internal float			m_fAnimStartTime;
			internal float			m_fAnimPos;
			/// <summary>
			/// Entries with null user data are skipped by picking; entries holding the same
			/// reference are scaled together.
			/// </summary>
			internal object			m_UserData;
		}

		internal UIManager.UICallBackDelegate	m_pCallBack = null;
		/// <summary>
		/// Slider value last applied to positions; setting it to Single.MaxValue makes the next
		/// OnUpdate comparison differ and forces a reposition.
		/// </summary>
		internal float							m_fSliderValue = 0;

		internal UIScrollCalculate				m_Scroll = new UIScrollCalculate();

		/// <summary>
		/// Press point in m_fX/m_fY units, the origin for drag deltas; m_vClickPixel keeps pixels
		/// for raycasts.
		/// </summary>
		internal Vector2						m_vClickPoint = Vector2.zero;
		internal Vector2						m_vClickPixel = Vector2.zero;
		/// <summary>
		/// Point that CreateInstance distances are measured from; Clear resets it to zero.
		/// </summary>
		internal Vector3						m_vMainPosition = Vector3.zero;
		/// <summary>
		/// Entry picked on press; the RemoveObject overloads null it when that entry goes away.
		/// </summary>
		internal ObjectInstance					m_PushObject = null;
		internal List<ObjectInstance>			m_ListObject = new List<ObjectInstance>();
		/// <summary>
		/// Optional panel shifted by the same horizontal offset as the objects.
		/// </summary>
		internal UIPanel						m_ExternPanel = null;

		internal UIScrollScene()
		{
			this.m_eType = UIObject.UIObjectType.ScrollScene;
			this.m_Scroll.m_Owner = this;
		}

		override internal void Destroy()
		{
			for ( int i = this.m_ListObject.Count, ii = 0; ii < i; ++ii )
			{
				this.m_ListObject[ii].m_Instance.Destroy();
			}
			this.m_ListObject.Clear();

			// Stops OnUpdate calls once the instances are destroyed.
			UIManager.DeregisterUpdate( this );
		}

		override internal void CloneFrom( UIObject obj )
		{
		}
		override internal void LoadConfig( SecurityElement node, ref float fPositionZ )
		{

		}

		override internal void Initialize()
		{
			this.m_Scroll.m_fSliderRange = UIManager.m_fScreenWidth;

			UIManager.RegisterUpdate( this );
		}

		override internal void CollectMesh()
		{
		}
		override internal void OnMouseDown( InputManager.InputState state )
		{
			// Reset so a press that hits nothing leaves no old target.
			this.m_PushObject = null;
			this.m_Scroll.OnMouseDown();

			this.m_vClickPoint.x = state.m_fX;
			this.m_vClickPoint.y = state.m_fY;
			this.m_vClickPixel.x = state.m_fPixelX;
			this.m_vClickPixel.y = state.m_fPixelY;
			this.ProcessPrepareMouseDown();
		}

		override internal void OnMouseUP( InputManager.InputState state )
		{
			// Scale is restored first so it happens even when the gesture turns out to be a
			// scroll.
			if ( this.m_PushObject != null && this.m_PushObject.m_UserData != null )
			{
				for ( int i = this.m_ListObject.Count - 1; i >= 0; --i )
				{
					if ( this.m_ListObject[i].m_UserData == this.m_PushObject.m_UserData )
					{
						this.m_ListObject[i].m_Instance.SetScale( this.m_ListObject[i].m_vScale );
					}
				}
			}

			// A true result means the scroller took the gesture, so no click is handled.
			if ( this.m_Scroll.OnMouseUP() )
			{
				return;
			}

			
			// Picks again at the stored press pixel, which also reapplies the click scale to the
			// group just restored.
			if ( this.m_Scroll.m_fDestTimeEnd > 0 )
			{
				this.ProcessPrepareMouseDown();
			}

			AudioManager.Play( "audio/anchu_anjian.wav.audio" , false);

			if ( this.m_PushObject != null )
			{
				// Input y grows downward while Unity screen y grows upward, hence the flip;
				// dragging off the pressed object cancels the callback.
				Ray ray = Camera.main.ScreenPointToRay( new Vector3( state.m_fPixelX, Screen.height - state.m_fPixelY, 0 ) );
				RaycastHit hit = new RaycastHit();
				if ( this.m_PushObject.m_Instance.Raycast( ray, ref hit ) )
				{
					UIManager.SetUIEvent( this, this.m_pCallBack );
				}
			}

			if(GuideManager.IsCurrentGuide("tiaozhanfuben03"))
			{
				GuideManager.CompleteGuide(46);
				GuideManager.StartGuideList(0);
			}
		}

		override internal void OnMouseMove( InputManager.InputState state )
		{
			// Only the horizontal distance from the press point drives scrolling.
			this.m_Scroll.OnMouseMove( state.m_fX - this.m_vClickPoint.x );
		}

		override internal bool PointInObject( float fX, float fY )
		{
			// Claims every point so the scene gets input anywhere.
			return true;
		}

		override internal void OnUpdate()
		{
			bool anim = false;
			for ( int i = this.m_ListObject.Count - 1; i >= 0 ; --i )
			{
				ObjectInstance config = this.m_ListObject[i];

				if( config.m_fAnimStartTime > 0f )
				{
					// Elapsed 3 s gives 1.5 % 2 = 1.5, folded to t = 0.5; t goes 0 to 1 to 0 every
					// 4 seconds.
					float t = ((GameRoot.m_fTimeSinceGameStart - config.m_fAnimStartTime) / 2f) % 2f;
					if( t > 1 )
					{
						t = 2 - t;
					}

					config.m_fAnimPos = GameRoot.CurveValue( -3, 3, t );
					anim = true;
				}
			}
			this.m_Scroll.OnUpdate();
			if ( this.m_fSliderValue != this.m_Scroll.m_fSlider || anim )
			{
				this.m_fSliderValue = this.m_Scroll.m_fSlider;

				float fOffset = -this.m_fSliderValue;
				for ( int i = this.m_ListObject.Count - 1; i >= 0 ; --i )
				{
					ObjectInstance config = this.m_ListObject[i];

					// Subtracting the slider moves objects left as it grows; z is kept as the
					// depth for ScreenToWorldPoint.
					Vector3 vScreenPos = new Vector3(   ( config.m_vPosition.x + fOffset ) * UIManager.m_fUIToPixel,
														( config.m_vPosition.y + config.m_fAnimPos ) * UIManager.m_fUIToPixel, 
														config.m_vPosition.z );

					Vector3 vPosition = Camera.main.ScreenToWorldPoint( vScreenPos );
					config.m_Instance.SetPosition( vPosition );
				}

				if ( this.m_ExternPanel != null )
				{
					this.m_ExternPanel.SetPosition( fOffset, 0 );
				}
			}
		}

		private void ProcessPrepareMouseDown()
		{
			Ray ray = Camera.main.ScreenPointToRay( new Vector3( this.m_vClickPixel.x, Screen.height - this.m_vClickPixel.y, 0 ) );
			RaycastHit hit = new RaycastHit();

			// Keeps the closest hit, so overlapping objects resolve to the front one.
			float fOldDistance = Single.MaxValue;
			for ( int i = this.m_ListObject.Count - 1; i >= 0; --i )
			{
				if (this.m_ListObject[i].m_UserData != null)
				{
					IRenderInstance instance = this.m_ListObject[i].m_Instance;
					if (instance.Raycast(ray, ref hit))
					{
						if (hit.distance < fOldDistance)
						{
							fOldDistance = hit.distance;
							this.m_PushObject = this.m_ListObject[i];
						}
					}
				}
			}

			if ( this.m_PushObject != null && this.m_PushObject.m_UserData != null )
			{
				for ( int i = this.m_ListObject.Count - 1; i >= 0; --i )
				{
					if ( this.m_ListObject[i].m_UserData == this.m_PushObject.m_UserData )
					{
						this.m_ListObject[i].m_Instance.SetScale( this.m_ListObject[i].m_vScale * this.m_ListObject[i].m_fClickScale );
					}
				}
			}
		}

		internal IRenderInstance AddObject( string strName, string strFileName, Vector3 vPosition, Vector3 vRotate, Vector3 vScale, object userData, float fClickScale = 1, float fAnimStartTime = 0 )
		{
			IRenderInstance instance = null;

			// A name like "file;skin" loads the first part, applies the second as a skin, and
			// needs an InstanceSkeleton for the cast.
			if(strFileName.Contains(";"))
			{
				string[] table = strFileName.Split(';');
				instance = ResourceManager.CreateInstance( table[0], ResourceManager.EParentType.UIObject3D, false, false, true,Vector3.Distance(this.m_vMainPosition, vPosition), false);
				((InstanceSkeleton)instance).SetSkin(table[1]);
				instance.PlayAnim("daiji_zhanli",0.3f,0, false);
			}
			else
			{
				instance = ResourceManager.CreateInstance( strFileName, ResourceManager.EParentType.UIObject3D, false, false, true,Vector3.Distance(this.m_vMainPosition, vPosition), false);
			}
			instance.SetRotation( Quaternion.Euler( vRotate ) );
			instance.SetScale( vScale );

			// With a 960x640 screen, input (100, 50) becomes (580, 270): x measured from the left
			// edge, y downward from the top.
			vPosition.x = vPosition.x + UIManager.m_fScreenWidth / 2.0f;
			vPosition.y = UIManager.m_fScreenHeight / 2 - vPosition.y;

			// Range reaches the rightmost object plus a 200-unit margin; removals do not shrink
			// it.
			if ( vPosition.x + 200 > this.m_Scroll.m_fElementRange )
			{
				this.m_Scroll.SetElementSize( vPosition.x + 200 );
			}

			ObjectInstance config = new ObjectInstance();
			config.m_Instance = instance;
			config.m_vPosition = vPosition;
			config.m_vScale = vScale;
			config.m_UserData = userData;
			config.m_strName = strName;
			config.m_fClickScale = fClickScale;
			config.m_fAnimStartTime = fAnimStartTime;
			config.m_fAnimPos = 0f;
			this.m_ListObject.Add( config );
			// Forces the new object into place on the next update.
			this.m_fSliderValue = Single.MaxValue;
			return instance;
		}
		/// <summary>
		/// Only the last entry with this name is removed, because the scan runs from the end and
		/// stops at the first match.
		/// </summary>
		internal void RemoveObject( string strName )
		{
			for ( int i = this.m_ListObject.Count - 1; i >= 0; --i )
			{
				if ( this.m_ListObject[i].m_strName == strName )
				{
					if ( this.m_ListObject[i] == this.m_PushObject )
					{
						this.m_PushObject = null;
					}
					this.m_ListObject[i].m_Instance.Destroy();
					this.m_ListObject.RemoveAt( i );
					break;
				}
			}
			this.m_fSliderValue = Single.MaxValue;
		}
		internal void RemoveObject( IRenderInstance instance )
		{
			if ( this.m_PushObject != null && instance == this.m_PushObject.m_Instance )
			{
				this.m_PushObject = null;
			}

			for ( int i = this.m_ListObject.Count - 1; i >= 0; --i )
			{
				if ( this.m_ListObject[i].m_Instance == instance )
				{
					instance.Destroy();
					this.m_ListObject.RemoveAt( i );
					break;
				}
			}
			this.m_fSliderValue = Single.MaxValue;
		}

		internal void Clear()
		{
			this.m_vMainPosition = Vector3.zero;
			this.m_Scroll.Clear();
			// The range goes back to one screen width after the scroller is cleared.
			this.m_Scroll.SetElementSize( UIManager.m_fScreenWidth );

			for ( int i = this.m_ListObject.Count - 1; i >= 0; --i )
			{
				this.m_ListObject[i].m_Instance.Destroy();
			}
			this.m_ListObject.Clear();
			this.m_fSliderValue = Single.MaxValue;
		}
	}
}
