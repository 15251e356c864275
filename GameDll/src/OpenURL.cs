/// <summary>
/// Shows a rating prompt panel. The accept button sends a confirmation message to the server, asks
/// the platform to open the URL given through SetURL, and closes the panel. The refuse button only
/// closes it.
/// </summary>
class OpenURL : IGameUI<OpenURL> {

   private string m_URL = null;

   protected override void OnCreate()
   {
      m_uiPanel = UIManager.CreatePanel("ui/uihaoping.xml");
      m_uiPanel.SetCallBack("button_pingjia", OnClickOK);
      m_uiPanel.SetCallBack("button_jujue", OnClickCancel);
      // Creation clears any stored URL, so SetURL only takes effect when it is called after
      // OnCreate has run.
      m_URL = null;
   }


   protected override void OnDestroy()
   {
      m_uiPanel.Destroy();
   }

   void OnClickCancel()
   {
      IGameUI<OpenURL>.Close();
   }

   void OnClickOK()
   {
      CS_FiveStar_PinJia_Ok okmsg = new CS_FiveStar_PinJia_Ok();
      okmsg.defineid = 1;
      Network.Send(okmsg);
      PlatformCaller.CallPlatform("OpenURL", m_URL);
      IGameUI<OpenURL>.Close();
   }

   private UIPanel m_uiPanel = null;

   internal void SetURL(string str)
   {
      m_URL = str;
   }

   internal override void OnUpdate()
   {
   }
}
