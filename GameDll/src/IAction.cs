/// <summary>
/// Base of a scene object's actions (idle, moving, attack, hurt, dead...). SceneObject.SetAction
/// sets the owner and the flags, then calls Init, Start and ResetAnimation; Update runs every
/// frame until m_bProcessing turns false, and End runs when the action is replaced.
/// </summary>
abstract class IAction
{
    internal SceneObject m_ObjectOwner = null;
    internal bool m_bCancelable = true;
    internal bool m_bProcessing = false;

    internal virtual void Init()
    {
    }

    internal virtual void Start()
    {
    }

    internal virtual void ResetAnimation()
    {
    }

    internal virtual void Update()
    {
    }

    internal virtual void End()
    {
    }
}
