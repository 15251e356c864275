/*
 * Builds a panel with a title effect, a clickable 3D character and a text field with an OK button.
 * OK sends the typed text in a CS_LiPinMaGetEnc packet, or shows a tip when the text is empty.
 * OnUpdate switches the character between the idle animation, held for 4 to 6 seconds, and one
 * random other animation, played for its full length. A click on the character shows a rotating
 * talk tip and sets the shared m_fActionTime and m_bNextSpecial so the next update plays a special
 * animation at once.
 */
using UnityEngine;

internal class ActivityLiPinMa : IGameUI<ActivityLiPinMa>
{
  private UIPanel m_uiPanel = null;
  private UIEdit m_edit = null;
  private UIButton m_button_OK = null;
  private string m_code = null;
  /// <summary>
  /// Talk tip number shown on the next click; it runs 1, 2, 3 and then wraps to 1.
  /// </summary>
  private uint m_nShowWordIndex = 1;
  /// <summary>
  /// Game time after which OnUpdate may start the next animation.
  /// </summary>
  private float m_fActionTime = 0.0f;
  /// <summary>
  /// Chooses the next animation: true plays a random special one, false plays the idle at index 0.
  /// </summary>
  private bool m_bNextSpecial = false;
  private bool m_bMoveGirl = false;
  private string[] m_strActions = new string[5]{ "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };
  private UIObject3D m_objShowGirl = null;

  protected override void OnCreate()
  {
    this.m_uiPanel = UIManager.CreatePanel("ui/uiLipinma.xml");
    UIObject3D objectByName1 = (UIObject3D) this.m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
    objectByName1.LoadUIEffect(71U, 0.0f);
    this.m_objShowGirl = (UIObject3D) this.m_uiPanel.GetObject("girl_Effect", UIObject.UIObjectType.Object3D);
    this.m_objShowGirl.Load(22161U, false, 0);
    this.m_objShowGirl.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickShowGirl);
    this.m_objShowGirl.m_RenderInstance.PlayAnim(this.m_strActions[0], 0.3f, 0.0f, false);
    this.m_objShowGirl.m_bChangeAnim = false;
    this.m_objShowGirl.m_initRotation = Quaternion.Euler(new Vector3(0.0f, 170f, 0.0f));
    this.m_edit = (UIEdit) this.m_uiPanel.GetObject("edit", UIObject.UIObjectType.Edit);
    this.m_button_OK = (UIButton) this.m_uiPanel.GetObject("button_OK", UIObject.UIObjectType.Button);
    this.m_button_OK.m_pCallBack = new UIManager.UICallBackDelegate(this.OnBtnSendCode);
  }

  internal void setRedImg(UIImage red_Img)
  {
  }

  private void OnBtnSendCode()
  {
    this.m_code = this.m_edit.m_strInput;
    // A null input only logs, while an empty string shows the LIPINMA_2 tip; only non-empty text
    // is sent.
    if (this.m_code == null)
    {
      Debug.Log("not input code");
    }
    else
    {
      if (!(this.m_code == ""))
      {
        CS_LiPinMaGetEnc liPinMaGetEnc = new CS_LiPinMaGetEnc();
        liPinMaGetEnc.code = this.m_code;
        Network.Send(liPinMaGetEnc);
        return;
      }
      TipsManage.ShowTips(StringManager.GetString("LIPINMA_2"), 2f, false);
    }
  }

  internal override void OnUpdate()
  {
    // Waits until the model has loaded, is not moving and the current animation time has run out.
    if (this.m_objShowGirl == null || !this.m_objShowGirl.m_RenderInstance.m_bComplete || (this.m_bMoveGirl || GameRoot.m_fTimeSinceGameStart - this.m_fActionTime <= 0.0f))
      return;
    if (this.m_bNextSpecial)
    {
      // The integer Random.Range excludes its upper bound, so index is 1 to 4 and never picks the
      // idle entry.
      int index = Random.Range(1, 5);
      this.m_objShowGirl.m_RenderInstance.PlayAnim(this.m_strActions[index], 0.0f, 0.0f, false);
      this.m_fActionTime = GameRoot.m_fTimeSinceGameStart + this.m_objShowGirl.m_RenderInstance.GetAnimLength(this.m_strActions[index]);
      this.m_bNextSpecial = false;
    }
    else
    {
      this.m_objShowGirl.m_RenderInstance.PlayAnim(this.m_strActions[0], 0.0f, 0.0f, false);
      this.m_fActionTime = GameRoot.m_fTimeSinceGameStart + Random.Range(4f, 6f);
      this.m_bNextSpecial = true;
    }
  }

  private void OnClickShowGirl()
  {
    // While a talk tip is already open, clicks are ignored.
    if (IGameUI<UITalkTips>.Instance(false) != null)
      return;
    // After tip 3 the counter reaches 4 and is reset here, so the keys used are
    // LIPINMA_SHOW_GRIL_TIPS1 to 3.
    this.m_nShowWordIndex = this.m_nShowWordIndex > 3U ? 1U : this.m_nShowWordIndex;
    IGameUI<UITalkTips>.Instance(true).ShowTips(StringManager.GetString("LIPINMA_SHOW_GRIL_TIPS" + this.m_nShowWordIndex), this.m_objShowGirl.m_fAnimX + 320f, this.m_objShowGirl.m_fAnimY + 340f);
    ++this.m_nShowWordIndex;
    // Setting the action time to now makes the next OnUpdate play a special animation straight
    // away.
    this.m_fActionTime = GameRoot.m_fTimeSinceGameStart;
    this.m_bNextSpecial = true;
  }

  protected override void OnDestroy()
  {
    this.m_uiPanel.Destroy();
  }
}
