/// <summary>
/// Holds the camera's distance, pitch and yaw, each with its own minimum and maximum. Each setter
/// clamps the new value into its range and then raises CameraManager.m_bUpdate so the camera is
/// recomputed. Every limit starts at 0, so a value set before the limits are assigned clamps to 0.
/// </summary>
internal class CameraCalc
{
    internal float m_fDistance = 0f;
    internal float m_fDistanceMin = 0f;
    internal float m_fDistanceMax = 0f;
    internal float m_fPitch = 0f;
    internal float m_fPitchMin = 0f;
    internal float m_fPitchMax = 0f;
    internal float m_fYaw = 0f;
    internal float m_fYawMin = 0f;
    internal float m_fYawMax = 0f;

    internal void SetDistance(float fDistance)
    {
        this.m_fDistance = fDistance;
        // The minimum is checked first: with min 5 and max 20, SetDistance(30) stores 20 and
        // SetDistance(-1) stores 5. The update flag is raised even when the stored value does not
        // change.
        if (this.m_fDistance < this.m_fDistanceMin)
        {
            this.m_fDistance = this.m_fDistanceMin;
        }
        else if (this.m_fDistance > this.m_fDistanceMax)
        {
            this.m_fDistance = this.m_fDistanceMax;
        }
        CameraManager.m_bUpdate = true;
    }

    internal void SetPitch(float fPitch)
    {
        this.m_fPitch = fPitch;
        if (this.m_fPitch < this.m_fPitchMin)
        {
            this.m_fPitch = this.m_fPitchMin;
        }
        else if (this.m_fPitch > this.m_fPitchMax)
        {
            this.m_fPitch = this.m_fPitchMax;
        }
        CameraManager.m_bUpdate = true;
    }

    internal void SetYaw(float fYaw)
    {
        this.m_fYaw = fYaw;
        if (this.m_fYaw < this.m_fYawMin)
        {
            this.m_fYaw = this.m_fYawMin;
        }
        else if (this.m_fYaw > this.m_fYawMax)
        {
            this.m_fYaw = this.m_fYawMax;
        }
        CameraManager.m_bUpdate = true;
    }
}
