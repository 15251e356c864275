/*
 * Wraps one Unity GameObject as a render instance that can be configured before the object exists.
 * Position, rotation, scale, layer, visibility, animation name, speed and color percent are cached
 * in fields. Create calls the subclass OnCreate hook to build the object and then replays all
 * cached settings onto it. Instances form a parent/child tree through SetParent, which calls the
 * parent's private AddChild and RemoveChild so the child list and the transform hierarchy stay in
 * step. Visibility is pushed down the tree, and Destroy unbinds children and parent before the
 * OnDestroy hook and the owner's RemoveInstance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 一个具体实例的信息基类
internal class IRenderInstance
{
    /// <summary>
    /// Owning resource set through SetOwner; Destroy calls its RemoveInstance as the final step.
    /// </summary>
    protected IRenderResource     m_pOwner = null;
    /// <summary>
    /// Created lazily by AddChild, and it only records children whose render object already existed
    /// when AddChild ran.
    /// </summary>
    protected List<IRenderInstance> m_ListChild = null;
    /// <summary>
    /// Changed only through SetParent, which keeps the parent's child list in step with this link.
    /// </summary>
    protected IRenderInstance     m_pParent = null;
    /// <summary>
    /// Last requested animation name; it is kept even without a render object so that Create can
    /// play it later.
    /// </summary>
    internal string                m_strCurAnim = null;
    /// <summary>
    /// Built by the subclass OnCreate and null until Create runs, so most setters only cache their
    /// value while it is null.
    /// </summary>
    protected GameObject           m_RenderObject = null;
    internal object                m_UserData = null; //Rend 的逻辑引用, IRenderObject 接口

    // 逻辑绑定
    internal bool                 m_bVisible = true;
    /// <summary>
    /// Applied to this object and all its descendants by SetLayer, and to the root of each child
    /// bound through AddChild.
    /// </summary>
    internal int                  m_nLayer = 0;
    /// <summary>
    /// Kept in 0..1 by SetColorPercent; any value other than 1 makes OnVisible hide particle
    /// renderers.
    /// </summary>
    internal float                m_fColorPercent = 1.0f;
    internal float                m_fAnimSpeed = 1.0f;
    /// <summary>
    /// Cached transform values that ApplyInitPosition applies; the getters return them while no
    /// render object exists.
    /// </summary>
    internal Vector3              m_vInitPosition;
    internal Quaternion           m_vInitRotation;
    internal Vector3              m_vInitScale;

    // 加载状态
    internal bool                 m_bCreateable = true;
    internal bool                 m_bComplete = false; //一些资源延时绑定场景层次关系，导致创建时机不确定
    internal delegate void CompleteCallBackDelegate(IRenderInstance obj);
    /// <summary>
    /// Invoked once at the end of a successful Create and then cleared, so it cannot fire twice.
    /// </summary>
    internal CompleteCallBackDelegate     m_CompleteCallBack = null;

    // 特殊绑定规则
    internal string m_strParentGameObject = null;

    // 获得渲染模型
    internal GameObject GetRenderObject()
    {
        return m_RenderObject;
    }

    internal IRenderInstance GetRenderParent()
    {
        return m_pParent;
    }

    // 射线监测
    internal bool Raycast( Ray ray, ref RaycastHit result )
    {
        if ( m_RenderObject != null )
        {
            {
                // An enabled box collider anywhere under the object takes precedence over mesh
                // colliders. When it is hit, the method returns true even if the mesh collider
                // cast that follows misses, and that second cast's output replaces the box hit in
                // result. A mesh collider is tested alone only when no enabled box collider is
                // found.
                BoxCollider col = m_RenderObject.GetComponentInChildren( typeof( BoxCollider ) ) as BoxCollider;
                if ( ( col != null ) && ( col.enabled == true ) )
                {
                    if (col.Raycast( ray, out result, float.MaxValue ) )
                    {
                        MeshCollider boxCol2 = m_RenderObject.GetComponentInChildren( typeof( MeshCollider ) ) as MeshCollider;
                        if ( boxCol2 != null )
                            boxCol2.Raycast( ray, out result, float.MaxValue );
                        return true;
                    }
                }
                else
                {
                    MeshCollider col2 = m_RenderObject.GetComponentInChildren( typeof( MeshCollider ) ) as MeshCollider;
                    if ( col2 != null )
                    {
                        if (col2.Raycast( ray, out result, float.MaxValue ) )
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    // 提供给外部的绑定/反绑定渲染资源对象.
    // 该接口由于场景资源的层次资源绑定.

    // 带绑定保持panelmodel资源
    private void AddChild( IRenderInstance instance )
    {
        // A child without a render object is not recorded at all; the child's own Create calls
        // AddChild again once its object exists.
        if (instance.GetRenderObject() != null)
        {
            if (m_ListChild == null)
                m_ListChild = new List<IRenderInstance>();
            m_ListChild.Add( instance );
            // If this parent has no render object yet, the child is only listed here; Create later
            // reparents every listed child transform.
            if (m_RenderObject != null && instance.GetRenderObject() != null )
            {
                instance.GetRenderObject().transform.parent = m_RenderObject.transform;
                // Only the child's root gets the layer; its descendants keep theirs until SetLayer
                // runs on the child.
                instance.GetRenderObject().layer = m_nLayer;
                // A named attach point overrides the plain reparent done above.
                if(instance.m_strParentGameObject != null)
                {
                    instance.SetParentGameObject(instance.m_strParentGameObject);
                }
            }
        }
    }

    private void RemoveChild( IRenderInstance instance )
    {
        if ( m_ListChild != null )
        {
            // Removing an instance that is not in the list does nothing.
            m_ListChild.Remove( instance );
            if (m_RenderObject != null && instance.GetRenderObject() != null)
            {
                // Only detach when this parent's hierarchy still holds the transform, so a child
                // already moved under another object is left alone.
                if(instance.GetRenderObject().transform.IsChildOf(m_RenderObject.transform))
                {
                    instance.GetRenderObject().transform.parent = null;
                }
            }
        }
    }

    // 绑定的父亲,即挂载的外部对象
    // 不能在绑定与接绑定上要求一致，目的在于类似位置判定绑定用接口能在绑定关系外判定参数是否在使用
    internal void SetParent(IRenderInstance parent)
    {
        // Setting the same parent again returns early, so it cannot add a duplicate entry to the
        // parent's child list.
        if (m_pParent == parent)
            return;

        if (m_pParent != null)
        {
            // send unbind request
            m_pParent.RemoveChild(this);
        }

        m_pParent = parent;
        if (m_pParent != null)
        {
            //send bind request
            m_pParent.AddChild( this );
        }
    }

    internal void SetParentGameObject(string strParentGameObject = null)
    {
        // The name is stored even when the object cannot be placed yet, so AddChild and Create
        // reapply it later.
        m_strParentGameObject = strParentGameObject;

        if (this.m_RenderObject != null
           && this.m_pParent != null
           && this.m_pParent.m_RenderObject != null)
        {
            // Searches under the parent's render object for the named object; when nothing is
            // returned, the child falls back to the parent's root transform.
            GameObject targetParent = PlatformCaller.FindObjectRecursively(this.m_pParent.m_RenderObject, m_strParentGameObject);
            if (targetParent != null)
            {
                this.m_RenderObject.transform.parent = targetParent.transform;
            }
            else
            {
                this.m_RenderObject.transform.parent = this.m_pParent.m_RenderObject.transform;
            }
        }
    }

    // 设置位置
    internal void SetPosition( Vector3 vPos )
    {
        // Values are local, relative to whatever transform the object is parented under.
        m_vInitPosition = vPos;
        if ( m_RenderObject != null )
        {
            m_RenderObject.transform.localPosition = vPos;
        }
    }

    // 获得位置
    internal Vector3 GetPosition()
    {
        if ( m_RenderObject != null )
        {
            return m_RenderObject.transform.localPosition;
        }
        return m_vInitPosition;
    }

    // 设置旋转
    internal void SetRotation( Quaternion qRot)
    {
        m_vInitRotation = qRot;
        if ( m_RenderObject != null )
        {
            m_RenderObject.transform.localRotation = qRot;
        }
    }

    internal void SetRotation(Vector3 vDestPosition)
    {
        if ( m_RenderObject != null )
        {
            // Moving the target to the object's own world height makes LookAt produce a level
            // heading with no pitch.
            vDestPosition.y = m_RenderObject.transform.position.y;
            m_RenderObject.transform.LookAt(vDestPosition);
        }
        else
        {
            // Without an object, the heading is taken from the cached position on the horizontal
            // plane and cached for Create.
            Vector3 fDir = vDestPosition - m_vInitPosition;
            fDir.y = 0.0f;
            fDir.Normalize();
            Quaternion fRot = Quaternion.LookRotation(fDir);
            m_vInitRotation = fRot;
        }
    }
    internal Quaternion GetRotation()
    {
        if ( m_RenderObject != null )
        {
            return m_RenderObject.transform.localRotation;
        }
        return m_vInitRotation;
    }

    // 按角度设置旋转
    internal void SetAngle( float fAngle )
    {
        // Yaw about world up; for example, 90 turns the forward axis from +Z to +X.
        Quaternion fQuat = Quaternion.AngleAxis( fAngle, new Vector3( 0, 1, 0 ) );
        SetRotation( fQuat );
    }

    // 按角度获得旋转
    internal float GetAngle()
    {
        // eulerAngles reports y in the range 0..360, so SetAngle(-90) reads back as 270.
        return GetRotation().eulerAngles.y;
    }

    // 设置缩放
    internal void SetScale( Vector3 vScale )
    {
        m_vInitScale = vScale;
        if ( m_RenderObject != null )
        {
            // Ratio of the new scale magnitude to the old one, used to resize particles by the
            // same factor. Going from (1,1,1) to (2,2,2) gives 2√3 / √3 = 2, which doubles start
            // size and speed. A zero old scale keeps the ratio at 1.
            float fRatio = 1.0f;
            if ( m_RenderObject.transform.localScale.magnitude > 0.0f )
            {
                fRatio = vScale.magnitude / m_RenderObject.transform.localScale.magnitude;
            }
            m_RenderObject.transform.localScale = vScale;

            // 影响粒子
            {
                ParticleSystem[] ps = m_RenderObject.GetComponentsInChildren<ParticleSystem>();
                foreach ( ParticleSystem node in ps )
                {
                    node.startSize  *= fRatio;
                    node.startSpeed *= fRatio;

                    // 仅支持部分渲染模式
                    ParticleSystemRenderer renderer = node.GetComponent<ParticleSystemRenderer>();
                    if ( renderer )
                    {
                        // Length and velocity scales are multiplied only for render modes other
                        // than Stretch.
                        if(renderer.renderMode != ParticleSystemRenderMode.Stretch)
                        {
                            renderer.lengthScale   *= fRatio;
                            renderer.velocityScale *= fRatio;
                        }
                    }
                }
            }
        }
    }

    // 应用设置的初始位置
    internal void ApplyInitPosition()
    {
        if ( m_RenderObject != null )
        {
            // Goes through the setters, so the scale step also rescales particles relative to the
            // object's current scale.
            SetPosition( m_vInitPosition );
            SetRotation( m_vInitRotation );
            SetScale( m_vInitScale );
        }
    }

    // 播放动画
    internal void PlayAnim( string strAnimName, float fBlendTime = 0.3f, float fAdjustTime = 0.0f, bool bForceRestart = false )
    {
        // Asking again for the current name is ignored unless forced, so repeated calls do not
        // restart the clip.
        if ( m_strCurAnim != strAnimName || bForceRestart )
        {
            // Stored before the object checks so that Create can start this clip on an object that
            // does not exist yet.
            m_strCurAnim = strAnimName;
            if ( m_RenderObject != null )
            {
                Animation a = m_RenderObject.GetComponent<Animation>();
                if ( a != null )
                {
                    AnimationClip clip = a.GetClip( strAnimName );
                    if ( clip != null )
                    {
                        // Cross-fades only when no start offset is given. For example, ("run",
                        // 0.3, 0) blends in over 0.3 s, while ("run", 0.3, 0.5) stops everything,
                        // plays run and seeks to 0.5 s.
                        if ( fBlendTime > 0.0f && fAdjustTime == 0.0f )
                        {
                            a.CrossFade( strAnimName, fBlendTime );
                        }
                        else
                        {
                            a.Stop();
                            a.Play( strAnimName );
                            a[ strAnimName ].time = fAdjustTime;
                        }
                        // Applies the pose at once instead of waiting for the next animation
                        // update.
                        a.Sample();
                    }
                }
            }
        }
    }

    // 动画从头开始
    internal void ResetAnim( string strAnimName )
    {
        // Unlike PlayAnim, this always restarts from the beginning and does not look the clip up
        // first.
        if ( m_RenderObject != null && m_RenderObject.GetComponent<Animation>() != null )
        {
            m_strCurAnim = strAnimName;
            m_RenderObject.GetComponent<Animation>().Stop();
            m_RenderObject.GetComponent<Animation>().Play( strAnimName );
        }
    }

    // 关闭动画
    internal void StopAnim()
    {
        if ( m_RenderObject != null && m_RenderObject.GetComponent<Animation>() != null )
        {
            m_RenderObject.GetComponent<Animation>().Stop();
        }
    }

    // 播放动画
    private void StartEffectRecursively(GameObject o)
    {
        if ( o != null )
        {
            Animator animator = o.GetComponent<Animator>();
            if ( animator != null )
            {
                // Restarts the current state of base layer 0 from normalized time 0, after
                // re-enabling the animator that StopEffectRecursively disables.
                AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);

                animator.enabled = true;

                animator.Play(state.nameHash, 0, 0.0f);
            }

            Animation a = o.GetComponent<Animation>();
            if ( a != null )
            {
                a.Play();
            }

            ParticleSystem ps = o.GetComponent<ParticleSystem>();
            if ( ps != null )
            {
                ps.Play();
            }

            // Recurses into every child transform, so nested effects start together.
            foreach ( Transform c in o.transform )
            {
                StartEffectRecursively( c.gameObject );
            }
        }
    }

    // 停止动画
    private void StopEffectRecursively(GameObject o)
    {
        if ( o != null )
        {
            Animator animator = o.GetComponent<Animator>();
            if ( animator != null )
            {
                // The animator is disabled rather than stopped; StartEffectRecursively turns it
                // back on.
                animator.enabled = false;
            }

            Animation a = o.GetComponent<Animation>();
            if ( a != null )
            {
                a.Stop();
            }

            ParticleSystem ps = o.GetComponent<ParticleSystem>();
            if ( ps != null )
            {
                ps.Stop();
            }

            foreach ( Transform c in o.transform )
            {
                StopEffectRecursively( c.gameObject );
            }
        }
    }

    // 播放动画
    internal void StartEffect()
    {
        if ( m_RenderObject != null )
        {
            StartEffectRecursively( m_RenderObject );
        }
    }

    // 停止动画
    internal void StopEffect()
    {
        if ( m_RenderObject != null )
        {
            StopEffectRecursively( m_RenderObject );
        }
    }

    // 播放长度
    internal float GetAnimLength( string strAnimName )
    {
        // Returns 0 when there is no object, no Animation component or no clip of that name.
        if ( m_RenderObject != null && m_RenderObject.GetComponent<Animation>() != null )
        {
            AnimationClip clip = m_RenderObject.GetComponent<Animation>().GetClip( strAnimName );
            if ( clip != null )
            {
                return clip.length;
            }
        }
        return 0f;
    }

    // 设置动画速度
    internal void SetAnimSpeedRecursively( GameObject o, float fSpeed )
    {
        if ( o != null )
        {
            Animation a = o.GetComponent<Animation>();
            if ( a != null )
            {
                // Enumerating an Animation yields each of its states, so every clip receives the
                // speed.
                foreach ( AnimationState state in a )
                {
                    state.speed = fSpeed;
                }
            }

            Animator animator = o.GetComponent<Animator>();
            if ( animator != null )
            {
                animator.speed = fSpeed;
            }

            ParticleSystem ps = o.GetComponent<ParticleSystem>();
            if ( ps != null )
            {
                ps.playbackSpeed = fSpeed;
            }

            foreach ( Transform c in o.transform )
            {
                SetAnimSpeedRecursively( c.gameObject, fSpeed );
            }
        }
    }

    internal void SetAnimSpeed( float fSpeed )
    {
        if ( m_RenderObject != null )
        {
            SetAnimSpeedRecursively( m_RenderObject, fSpeed );
        }
        // Cached even without an object; Create reapplies it whenever it differs from 1.
        m_fAnimSpeed = fSpeed;
    }

    // 粒子跳转
    internal void SetSkipTimeRecursively( GameObject o, float fTime )
    {
        if ( o != null )
        {
            Animator animator = o.GetComponent<Animator>();
            if ( animator != null )
            {
                // Advances the animator by fTime seconds in one step.
                animator.Update( fTime );
            }

            ParticleEmitter pps = o.GetComponent<ParticleEmitter>();
            if ( pps != null )
            {
                // Legacy emitters are simulated forward; ParticleSystem components are not touched
                // here.
                pps.Simulate( fTime );
            }
            foreach ( Transform c in o.transform )
            {
                SetSkipTimeRecursively( c.gameObject, fTime );
            }
        }
    }

    internal void SkipTime( float fTime )
    {
        if ( m_RenderObject != null )
        {
            SetSkipTimeRecursively( m_RenderObject, fTime );
        }
    }

    // 设置显示层
    internal void SetLayerRecursively( GameObject o )
    {
        // Reads m_nLayer rather than a parameter, so SetLayer assigns the field first; o must not
        // be null.
        o.layer = m_nLayer;
        foreach ( Transform c in o.transform )
        {
            SetLayerRecursively( c.gameObject );
        }
    }

    internal void SetLayer( int nLayer )
    {
        m_nLayer = nLayer;
        if ( m_RenderObject != null )
        {
            SetLayerRecursively( m_RenderObject );
        }
    }

    // 创建/销毁
    internal void Create()
    {
        // m_bComplete is set before OnCreate, so a second call, including one made from inside
        // OnCreate, returns here.
        if ( m_bComplete )
            return;
        // Create leaves an instance marked not createable unbuilt, and its completion callback
        // does not fire.
        if ( m_bCreateable == false )
            return;
        m_bComplete = true;
        OnCreate();
        {
            if ( m_RenderObject != null )
            {
                // 保证模型还没销毁前绑定完成
                if (m_pParent != null)
                {
                    // A binding made while this object did not exist recorded nothing in the
                    // parent, so the link is completed now and the transform is attached if the
                    // parent's object exists.
                    m_pParent.AddChild( this );
                }

                // 绑定子对象
                if ( m_ListChild != null )
                {
                    // Children listed while this object was missing get their transforms attached
                    // and their cached transforms applied only at this point.
                    foreach (IRenderInstance node in m_ListChild)
                    {
                        if ( node.GetRenderObject() != null )
                        {
                            node.GetRenderObject().transform.parent = m_RenderObject.transform;
                            if(node.m_strParentGameObject != null)
                            {
                                node.SetParentGameObject(node.m_strParentGameObject);
                                node.SetVisible(node.m_bVisible);
                            }
                            node.ApplyInitPosition();
                        }
                    }
                }
            }
            // Cached position, rotation and scale are local values, so they are replayed after the
            // hierarchy is set.
            ApplyInitPosition();

            // 播放初始动画
            if (m_strCurAnim != null && m_strCurAnim.Length > 0 && m_RenderObject != null)
            {
                if (m_RenderObject.GetComponent<Animation>() != null)
                {
                    AnimationClip clip = m_RenderObject.GetComponent<Animation>().GetClip( m_strCurAnim );
                    if ( clip != null )
                    {
                        m_RenderObject.GetComponent<Animation>().Play( m_strCurAnim );
                    }
                }
            }

            // 设置渲染层
            SetLayer( m_nLayer );

            // 设置动画速度
            if ( m_fAnimSpeed != 1.0f )
            {
                SetAnimSpeed( m_fAnimSpeed );
            }

            // 设置初始可见状态
            OnVisible();

            // 设置初始颜色
            if ( m_fColorPercent != 1.0f )
            {
                SetColorPercent( m_fColorPercent, Color.white );
            }

            // The callback runs after all cached state has been applied, so it sees a fully
            // configured object.
            if ( m_CompleteCallBack != null )
            {
                m_CompleteCallBack( this );
                m_CompleteCallBack = null;
            }
        }
    }

    internal void Destroy()
    {
        // 清理子显示对象
        if ( m_ListChild != null )
        {
            // The explicit Remove guarantees the loop progresses even if the child's parent link
            // points elsewhere and SetParent(null) leaves this list unchanged; otherwise SetParent
            // has already removed the child and this Remove does nothing.
            while ( m_ListChild.Count > 0 )
            {
                IRenderInstance child = m_ListChild[0];
                child.SetParent( null );
                m_ListChild.Remove( child );
            }
        }

        SetParent( null );

        // parent destroy will be disconnect child link
        if ( m_RenderObject != null )
        {
            if ( m_RenderObject.transform.parent != null )
                m_RenderObject.transform.parent = null;
        }

        // Do destroy
        OnDestroy();

        // The owner is notified last, after the OnDestroy hook has run.
        if ( m_pOwner != null )
        {
            m_pOwner.RemoveInstance( this );
        }
    }

    // 设置可见性
    internal bool IsVisible()
    {
        return m_bVisible;
    }

    protected void OnVisible()
    {
        if ( m_RenderObject != null )
        {
            // An object shows only when it and its direct parent are both visible and created;
            // only the parent's own flags are checked.
            bool bVisible = m_bVisible && m_bComplete;
            if ( m_pParent != null )
            {
                if ( m_pParent.m_bVisible == false || m_pParent.m_bComplete == false )
                    bVisible = false;
            }

            // Inactive children are included so their renderers are already in the right state
            // when they are activated.
            Renderer[] renderers = m_RenderObject.GetComponentsInChildren<Renderer>(true);
            if (renderers != null)
            {
                foreach (Renderer node in renderers)
                {
                    // Particle renderers also stay hidden while a color percent below 1 is
                    // applied.
                    if (node.particleSystem != null )
                    {
                        // 粒子特效的显示控制
                        node.enabled = (bVisible && m_fColorPercent == 1.0f);
                    }
                    else
                    {
                        node.enabled = bVisible;
                    }
                }
            }

            if ( m_RenderObject.GetComponent<Renderer>() != null )
            {
                m_RenderObject.GetComponent<Renderer>().enabled = bVisible;
            }

            Light l = m_RenderObject.GetComponent<Light>();
            if ( l != null )
            {
                l.enabled = bVisible;
            }
        }

        // 使用ListChild的索引顺序递归调用， 方便设置层级关系
        if ( m_ListChild != null )
        {
            // Children are visited from the last one added to the first.
            for ( int i = m_ListChild.Count - 1; i >= 0; --i )
            {
                m_ListChild[i].OnVisible();
            }
        }
    }

    internal void SetVisible( bool bVisible )
    {
        m_bVisible = bVisible;
        OnVisible();
    }

    // 颜色设置
    internal void SetColor(Color color)
    {
        if (m_RenderObject != null)
        {
            // Set main color
            Renderer[] rs = m_RenderObject.GetComponentsInChildren<Renderer>(true);
            if (rs != null && rs.Length > 0)
            {
                foreach (Renderer r in rs)
                {
                    if (r != null && r.materials != null)
                    {
                        // r.materials returns per-renderer material instances, so the tint does
                        // not reach the shared materials.
                        foreach (Material node in r.materials)
                        {
                            // Is a effect?
                            if (node.mainTexture != null)
                            {
                                // Only textured materials are tinted; untextured ones keep their
                                // color.
                                node.color = color;
                            }
                        }
                    }
                }
            }
        }
    }

    internal void SetColorPercent(float fPercent, Color color)
    {
        // Clamped to 0..1; for example, 1.5 becomes 1 and -0.2 becomes 0.
        if ( fPercent < 0.0f )
        {
            fPercent = 0.0f;
        }
        if ( fPercent > 1.0f )
        {
            fPercent = 1.0f;
        }

        m_fColorPercent = fPercent;

        if ( m_RenderObject != null )
        {
            // Both replacement shaders must be found; otherwise only the cached percent changes
            // and an error is logged.
            Shader shader         = Shader.Find("Custom/MeshColorPercent");
            Shader shaderSkined   = Shader.Find("Custom/MeshColorPercentBlend");
            if (shader != null && shaderSkined != null)
            {
                Renderer[] rs = m_RenderObject.GetComponentsInChildren<Renderer>(true);
                if (rs != null && rs.Length > 0)
                {
                    for (int i = 0;i < rs.Length; i++)
                    {
                        Renderer r = rs[i];
                        // 粒子特效的显示控制
                        if (r.particleSystem != null)
                        {
                            // Particles show only at full percent, matching the rule in OnVisible.
                            r.enabled = (m_fColorPercent == 1.0f);
                        }
                        // 常规模型
                        else if (r != null && r.sharedMaterials != null)
                        {
                            // Each call builds new materials copied from the shared ones and
                            // assigns those, leaving the shared materials untouched.
                            Material[] mats = new Material[r.sharedMaterials.Length];
                            for( int j = 0;j < mats.Length;++j )
                            {
                                mats[j] = new Material(r.sharedMaterials[j]);
                                // These three shader names get the first replacement shader, and
                                // every other shader gets the blend variant.
                                if (r.sharedMaterials[j].shader.name == "Mobile/Diffuse" || r.sharedMaterials[j].shader.name == "Mobile/RimLight" || r.sharedMaterials[j].shader.name == "Mobile/RimRef" )
                                {
                                    mats[j].shader = shader;
                                }
                                else
                                {
                                    mats[j].shader = shaderSkined;
                                }
                                mats[j].SetColor("_Color", color);
                                // The shader receives the inverted percent: fPercent 0.25 sends
                                // 0.75, and a full percent of 1 sends 0.
                                mats[j].SetFloat("_Percent", (1.0f - fPercent));
                            }
                            r.materials = mats;
                        }
                    }
                }
            }
            else
            {
                MainLoop.LogError("Invalid shader SetColorPercent");
            }
        }
    }
    #region // 被继承
    // 子类需要继承以下函数
    protected virtual void OnCreate()
    {
    }

    /// <summary>
    /// Runs from Destroy after the child and parent links are cleared and the object is detached
    /// from its parent transform.
    /// </summary>
    protected virtual void OnDestroy()
    {
    }
    #endregion

    internal void SetOwner( IRenderResource pOwner )
    {
        m_pOwner = pOwner;
    }
    internal IRenderResource GetOwner()
    {
        return m_pOwner;
    }
}
