/*
 * Plays a skill's spell script as a preview with up to three stand-alone fighters. Start clears
 * earlier state, keeps the script's command lines, preloads the effects, audio and camera data
 * they name, and creates the fighters. ProcessAction is then called repeatedly and runs at most
 * one command per call, holding back while resources load or a wait is pending, and calls Clear
 * when the script is done. Commands act on the objects chosen by the last select line, and the
 * static lists hold every handle Clear must release.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

static class SkillPreview
{
  /// <summary>
  /// Script lines to run, in file order, with blank lines and lines starting with // dropped.
  /// </summary>
  static List<string> m_CommandLine = new List<string>();

  static int m_nActionCommandIndex = 0;
  /// <summary>
  /// Time the first command ran; wait targets are measured from here, so waits are absolute
  /// positions in the script, not delays added to each other.
  /// </summary>
  static float m_fCommandStartTime = 0;
  /// <summary>
  /// Earliest time the next command may run; 0 marks a loaded script that has not started, which
  /// makes ProcessAction first wait for resource loading.
  /// </summary>
  static float m_fCommandNextTime = 0;

  /// <summary>
  /// Raw bytes of a .camera file named by a camera line that matched no scene dummy, kept with that
  /// name.
  /// </summary>
  internal class ActionCamera
  {
    internal string m_strFileName;
    internal byte[] m_Data;
  };
  static List<ActionCamera> m_ListCacheCamera = new List<ActionCamera>();

  /// <summary>
  /// One preloaded audio instance per distinct file name seen on audio lines; audio commands play
  /// these by matching file name.
  /// </summary>
  static List<IRenderInstance> m_ListAudio = new List<IRenderInstance>();
  static List<uint> m_ListActionEffect = new List<uint>();
  /// <summary>
  /// Objects chosen by the last select command; scale, anim and effect commands act on these.
  /// </summary>
  static List<SceneObject> m_ListSelect = new List<SceneObject>();
  static List<uint> m_ListCacheEffectID = new List<uint>();
  /// <summary>
  /// Returns the camera, effects, audio and fighters to their pre-preview state. Start calls it
  /// first, and ProcessAction calls it when the script ends. It leaves m_fSpeed and
  /// m_fCommandNextTime as they are.
  /// </summary>
  internal static void Clear()
  {
    Camera.main.cullingMask = CameraManager.GetCameraDefaultLayer();
    CameraManager.SetLookAt();
    m_nActionCommandIndex = 0;
    m_CommandLine.Clear();
    m_ListCacheCamera.Clear();
    for (int i = m_ListActionEffect.Count - 1; i >= 0; i--)
    {
      EffectManager.RemoveEffect(m_ListActionEffect[i]);
    }
    m_ListActionEffect.Clear();
    m_ListSelect.Clear();
    // Besides the script's own handles, any remaining effect flagged as a battle effect is
    // removed; walking backward keeps the remaining indexes valid if RemoveEffect shrinks
    // m_EffectList.
    for (int i = EffectManager.m_EffectList.Count - 1; i >= 0; i--)
    {
      if (EffectManager.m_EffectList[i].m_bBattleEffect)
      {
        EffectManager.RemoveEffect(EffectManager.m_EffectList[i].m_uEffectID);
      }
    }
    EffectManager.ClearCache(m_ListCacheEffectID);
    for (int i = m_ListAudio.Count - 1; i >= 0; i--)
    {
      m_ListAudio[i].Destroy();
    }
    m_ListAudio.Clear();

    // Fighters are destroyed and nulled so the null checks in UpdateAnim and ProcessAction skip
    // them afterwards.
    if (m_Attacker != null)
    {
      m_Attacker.Destroy();
      m_Attacker = null;
    }
    if (m_Team1 != null)
    {
      m_Team1.Destroy();
      m_Team1 = null;
    }
    if (m_Team2 != null)
    {
      m_Team2.Destroy();
      m_Team2 = null;
    }
  }

  static SceneObject m_Attacker = null;
  static SceneObject m_Team1 = null;
  static SceneObject m_Team2 = null;

  static float m_fSpeed = 1.0f;
  /// <summary>
  /// Applies one playback rate to each alive fight object's renderer, to battle effects and to
  /// audio; the speed command calls this only with positive values.
  /// </summary>
  internal static void SetSpeed(float fSpeed)
  {
    m_fSpeed = fSpeed;

    for (int i = 0; i < AIManager.m_FightObject.Length; i++)
    {
      if(AIManager.m_FightObject[i].Alive())
      {
        AIManager.m_FightObject[i].m_Object.m_ObjectRender.SetSpeed(m_fSpeed);
      }
    }

    EffectManager.SetBattleEffectSpeed(m_fSpeed);
    AudioManager.SetSpeed(m_fSpeed);
  }

  /// <summary>
  /// If the skill or its script file is missing, the method returns right after Clear with nothing
  /// queued. The main fighter is always created from uRenderID, and a team render id of 0 leaves
  /// that fighter out.
  /// </summary>
  internal static void Start(uint uSkillID, uint uRenderID, uint uRenderIDTeam1, uint uRenderIDTeam2)
  {
    Clear();

    SkillConfig.Skill skill = SkillConfig.GetSkill(uSkillID);
    if (skill == null)
    {
      return;
    }
    
    RenderSettings.fog = false;
    
    // Only the first spell script of the skill is used; a script name abc gives
    // config/spell/abc.txt.
    string strScript = "config/spell/" + skill.m_strSpellScript[0] + ".txt";

    StreamReader sr = GameFile.GetStreamReader(strScript);
    if (sr == null)
    {
      return;
    }
    EffectManager.SetBattleEffectSpeed(1.0f);

    while (!sr.EndOfStream)
    {
      string str = sr.ReadLine();
      // This pass stores each command line and requests the assets it names before the first
      // command runs, which ProcessAction holds back until the loading count is zero.
      if (null == str || str.Length == 0 || str.StartsWith("//"))
      {
        continue;
      }
      m_CommandLine.Add(str);

      // StartsWith also matches effectteam1 and effectteam2, so their ids are cached too. Each
      // field after the command name that parses to a nonzero id is cached, and the others are
      // skipped.
      if (str.StartsWith("effect"))
      {
        string[] strParams = str.Split(new char[] { ',' });
        for (int i = 1; i < strParams.Length; i++)
        {
          uint uEffectID = 0;
          uint.TryParse(strParams[i], out uEffectID);
          if (uEffectID == 0)
          {
            continue;
          }
          EffectManager.CacheEffect(uEffectID, m_ListCacheEffectID);
        }
      }
      else if(str.StartsWith("audio"))
      {
        // audionospeed lines also pass this StartsWith test; a file name in field 1 is loaded only
        // once, even if several lines name it.
        string[] strParams = str.Split(new char[] { ',' });
        if (strParams.Length > 1)
        {
          bool bExist = false;
          for (int i = m_ListAudio.Count - 1; i >= 0; i--)
          {
            if (m_ListAudio[i].GetOwner().GetFileName() == strParams[1])
            {
              bExist = true;
              break;
            }
          }
          if (!bExist)
          {
            IRenderInstance ir = ResourceManager.CreateInstance(strParams[1], ResourceManager.EParentType.RenderRoot, false, false, true);
            m_ListAudio.Add(ir);
          }
        }
      }      
      else if (str.StartsWith("camera"))
      {
        string[] strParams = str.Split(new char[] { ',' });
        if (strParams.Length < 2)
        {
          continue;
        }
        // Names that match a scene dummy need no file; other names load camera/<name>.camera and
        // are cached when the file exists.
        SceneManager.Dummy da = SceneManager.GetDummy(strParams[1]);
        if (da == null)
        {
          byte[] data = GameFile.GetFile("camera/"+ strParams[1] +".camera",true);
          if (data != null)
          {
            ActionCamera ac = new ActionCamera();
            ac.m_strFileName = strParams[1];
            ac.m_Data = data;
            m_ListCacheCamera.Add(ac);
          }
        }
      }
    }
    // Zero marks the script as not started, so the first ProcessAction call waits for loading.
    m_fCommandNextTime = 0;
    m_Attacker = CreateFighter(uRenderID, "previewattacker");
    if (uRenderIDTeam1 != 0)
    {
      m_Team1 = CreateFighter(uRenderIDTeam1, "previewteam1");
    }
    if (uRenderIDTeam2 != 0)
    {
      m_Team2 = CreateFighter(uRenderIDTeam2, "previewteam2");
    }

    // The camera draws only the Normal render layer until a camera command or Clear restores the
    // default mask.
    Camera.main.cullingMask = SceneManager.GetLayerMask(SceneManager.RenderLayer.Normal);
  }

  /// <summary>
  /// Builds a fighter forced to the given render id, with strID as its object id, its name hidden,
  /// its render instance refreshed, and placed at the origin with identity rotation.
  /// </summary>
  static SceneObject CreateFighter(uint uRenderID,string strID)
  {
    SceneObject so = ObjectManager.CreateObject(strID,"", ObjectManager.ObjectType.Fighter, 1, false);
    so.m_ObjectRender.m_uForceRenderer = uRenderID;
    so.m_NameRender.SetVisible(false);
    so.SetVisible(true);
    so.m_ObjectRender.UpdateRenderInstance();
    so.SetPosition(Vector3.zero, false);
    so.SetRotation(Quaternion.identity);
    return so;
  }
  internal static void UpdateAnim()
  {
    if (m_Attacker != null)
    {
      m_Attacker.Update();
    }
    if (m_Team1 != null)
    {
      m_Team1.Update();
    }
    if (m_Team2 != null)
    {
      m_Team2.Update();
    }
  }

  /// <summary>
  /// Sucess means one line was consumed, TimeLimit means nothing ran this call, and End means the
  /// script is over.
  /// </summary>
  internal enum ActionResult
  {
    Sucess,
    TimeLimit,
    End,
  }
  /// <summary>
  /// fDiff is how far past its due time the command runs, and it is passed to animation, effect, UI
  /// and camera calls. Example: a next time of 10.0 and a current time of 10.05 give an fDiff of
  /// 0.05.
  /// </summary>
  internal static ActionResult ProcessAction()
  {
    // On the first call after Start this holds until no resources are loading, then anchors both
    // times to now so the first command runs at once.
    if (m_fCommandNextTime == 0)
    {
      if (ResourceManager.GetLoadingCount() > 0)
      {
        return ActionResult.TimeLimit;
      }
      m_fCommandNextTime = GameRoot.m_fTimeSinceGameStart;
      m_fCommandStartTime = GameRoot.m_fTimeSinceGameStart;
    }
    BattleManager.m_fBattleTime = GameRoot.m_fTimeSinceGameStart;

    float fDiff = GameRoot.m_fTimeSinceGameStart - m_fCommandNextTime;

    // While inside a wait, the script ends only after every command has run and the camera
    // animation is done.
    if (fDiff < 0)
    {
      if (m_nActionCommandIndex >= m_CommandLine.Count && CameraManager.AnimationComplete())
      {
        CameraManager.SetLookAt();
        RenderSettings.fog = SceneManager.m_Scene.m_bFogEnable;
        Clear();
        return ActionResult.End;
      }
      return ActionResult.TimeLimit;
    }

    // An empty script ends without calling Clear or restoring fog.
    if (m_CommandLine.Count == 0)
    {
      return ActionResult.End;
    }
    // All commands have run and no wait is pending, so this restores the look-at and the scene's
    // fog and clears, without checking the camera animation.
    if(m_nActionCommandIndex >= m_CommandLine.Count)
    {
      CameraManager.SetLookAt();
      RenderSettings.fog = SceneManager.m_Scene.m_bFogEnable;
      Clear();
      return ActionResult.End;
    }

    string str = m_CommandLine[m_nActionCommandIndex];

    // The index advances before parsing, so a short or unknown line is still consumed.
    m_nActionCommandIndex++;

    string[] strParams = str.Split(new char[]{','});
    if (strParams.Length < 2)
    {
      return ActionResult.Sucess;
    }

    switch (strParams[0])
    {
      // Replaces the selection. team adds each existing team fighter, the other recognised word
      // adds the main fighter, Contains keeps duplicates out, and none or any unknown word adds
      // nothing.
      case "select":
        {
          m_ListSelect.Clear();
          for (int i = 1; i < strParams.Length; i++)
          {
            switch(strParams[i])
            {
              case "attacker":
                {
                  if (m_Attacker != null && !m_ListSelect.Contains(m_Attacker))
                  {
                    m_ListSelect.Add(m_Attacker);
                  }
                  
                  break;
                }
              case "team":
                {
                  if (m_Team1 != null && !m_ListSelect.Contains(m_Team1))
                  {
                    m_ListSelect.Add(m_Team1);
                  }
                  if (m_Team2 != null && !m_ListSelect.Contains(m_Team2))
                  {
                    m_ListSelect.Add(m_Team2);
                  }
                  break;
                }
              case "none":
                {
                  break;
                }
              default:
                {
                  break;
                }
            }
          }
          break;
        }
      case "scale":
        {
          // A value that does not parse gives a scale of 0, since TryParse writes 0 on failure.
          float fScale = 1.0f;
          float.TryParse(strParams[1], out fScale);
          for (int i = m_ListSelect.Count - 1; i >= 0; i--)
          {
            SceneObject so = m_ListSelect[i];
            so.SetScale(new Vector3(fScale, fScale, fScale));
          }
          break;
        }
      case "anim":
        {
          float fAnimStop = 0;
          float fAnimSpeed = 0;
          // The stop and speed fields are optional and default to 0; the speed passed on is fDiff
          // plus the script value.
          if (strParams.Length > 2)
          {
            float.TryParse(strParams[2],out fAnimStop);
          }
          if (strParams.Length > 3)
          {
            float.TryParse(strParams[3], out fAnimSpeed);
          }
          for (int i = m_ListSelect.Count - 1; i >= 0; i--)
          {
            SceneObject so = m_ListSelect[i];
            ActionAttack aa = so.SetAction<ActionAttack>();
            if (aa != null)
            {
              aa.SetAnim(strParams[1], fAnimStop, fDiff + fAnimSpeed);
            }
          }
          break;
        }
      case "effect":
      case "effectteam1":
      case "effectteam2":
        {
          // Effects start from the main fighter unless effectteam1 or effectteam2 names a team
          // fighter that exists. Each id plays once toward every selected object, so
          // effect,101,102 with two selected objects starts four effects, and none start if
          // nothing is selected.
          SceneObject soBind = m_Attacker;
          if (m_Team1 != null && strParams[0] == "effectteam1")
          {
            soBind = m_Team1;
          }
          else if (m_Team2 != null && strParams[0] == "effectteam2")
          {
            soBind = m_Team2;
          }
          for (int i = 1; i < strParams.Length; i++)
          {
            uint uEffectID = 0;
            uint.TryParse(strParams[i], out uEffectID);
            if (uEffectID == 0)
            {
              continue;
            }
            for(int j = m_ListSelect.Count - 1; j >= 0;j--)
            {
              SceneObject so = m_ListSelect[j];
              uint uID = EffectManager.PlayEffect(uEffectID, soBind.m_Position, so.m_Position, soBind.m_ObjectID, so.m_ObjectID, 0, 1.0f, fDiff, true);
              m_ListActionEffect.Add(uID);
            }
          }
          break;
        }
      case "wait":
        {
          int iFrame = 0;
          int.TryParse(strParams[1], out iFrame);
          if (iFrame > 0)
          {
            // Frames count at 30 per second from the script start, so wait,45 sets the next time
            // to the start plus 1.5. Zero, negative or unparsable counts are ignored.
            m_fCommandNextTime = m_fCommandStartTime + iFrame * (1.0f / 30);
          }
          break;
        }
      case "image":
        {
          // Fields after the image name come in (name, type) pairs, each added with count 1. For
          // image,a,x,1,y,2 the loop adds x with type 1 and y with type 2, and a trailing unpaired
          // field is ignored.
          for (int i = 2; i < strParams.Length - 1; i+=2)
          {
            uint uNumberType = 0;
            uint.TryParse(strParams[i+1], out uNumberType);
            DamageNumber.AddSkillImage(strParams[1],strParams[i],uNumberType,1,fDiff);
          }
          break;
        }
      case "image2":
        {
          // Works like image but with (name, type, add) triples; leftover fields short of a triple
          // are ignored.
          for (int i = 2; i < strParams.Length - 2; i += 3)
          {
            uint uNumberType = 0;
            uint.TryParse(strParams[i + 1], out uNumberType);
            uint uNumAdd = 0;
            uint.TryParse(strParams[i + 2], out uNumAdd);
            DamageNumber.AddSkillImage(strParams[1], strParams[i], uNumberType, uNumAdd, fDiff);
          }
          break;
        }
      case "audio":
        {
          // Only instances preloaded in Start can play, so a name with no preloaded instance plays
          // nothing; the audionospeed branch below plays the same way.
          if (strParams.Length > 1)
          {
            for (int i = m_ListAudio.Count - 1; i >= 0; i--)
            {
              if (m_ListAudio[i].GetOwner().GetFileName() == strParams[1])
              {
                AudioManager.Play(m_ListAudio[i],1);
                break;
              }
            }
          }
          break;
        }
      case "audionospeed":
        {
          if (strParams.Length > 1)
          {
            for (int i = m_ListAudio.Count - 1; i >= 0; i--)
            {
              if (m_ListAudio[i].GetOwner().GetFileName() == strParams[1])
              {
                AudioManager.Play(m_ListAudio[i],1);
                break;
              }
            }
          }
          break;
        }
      case "uieffect":
        {
          uint uType = 0;
          uint.TryParse(strParams[1],out uType);

          float fPosX = 0;
          float fPosY = 0;
          float fToX = 0;
          float fToY = 0;
          float.TryParse(strParams[2], out fPosX);
          float.TryParse(strParams[3], out fPosY);
          float.TryParse(strParams[4], out fToX);
          float.TryParse(strParams[5], out fToY);

          // Script Y values are offset by half the screen height, so with a height of 640 a Y of 0
          // becomes 320.
          UIEffectManager.AddEffect(uType, fPosX, fPosY + UIManager.m_fScreenHeight / 2 ,fToX , fToY + UIManager.m_fScreenHeight / 2,fDiff, true, false);
          break;
        }
      case "camera":
        {
          SceneManager.Dummy da = SceneManager.GetDummy(strParams[1]);
          // A dummy name or reset plays no camera animation, and other names animate from the main
          // fighter's position and rotation. Every camera line restores the default culling mask.
          if (da == null && strParams[1] != "reset")
          {
            CameraManager.SetAnimation(strParams[1], m_Attacker.m_Position, m_Attacker.m_qRotation, fDiff);
          }
          
          Camera.main.cullingMask = CameraManager.GetCameraDefaultLayer();
          break;
        }
      case "shake":
        {
          // The line needs exactly six fields: x, y and z of the world position, then time and
          // random; other lengths do nothing.
          if (strParams.Length == 6) 
          {
            Vector3 vWorldPos = new Vector3();
            float.TryParse(strParams[1], out vWorldPos.x);
            float.TryParse(strParams[2], out vWorldPos.y);
            float.TryParse(strParams[3], out vWorldPos.z);
            float fTime = 0;
            float.TryParse(strParams[4], out fTime);
            uint uRandom = 0;
            uint.TryParse(strParams[5], out uRandom);
            CameraManager.Shake(vWorldPos, fTime, uRandom, fDiff);
          }
          break;
        }
      case "fullscreen":
        {
          uint uTime = 0;
          uint.TryParse(strParams[2], out uTime);
          uint uLoop = 0;
          uint.TryParse(strParams[3], out uLoop);
          DamageNumber.AddFullScreen(strParams[1], uTime, uLoop != 0, fDiff);
          break;
        }
      case "screencolor":
        {
          int iR = 0;
          int.TryParse(strParams[1], out iR);
          int iG = 0;
          int.TryParse(strParams[2], out iG);
          int iB = 0;
          int.TryParse(strParams[3], out iB);
          // Channels are 0 to 255 integers scaled to Unity's 0 to 1 range, so 255,128,0 gives
          // about (1, 0.502, 0).
          Camera.main.backgroundColor = new Color(iR / 255.0f, iG / 255.0f, iB / 255.0f);
          break;
        }
      case "speed":
        {
          float fSpeed = 0;
          float.TryParse(strParams[1], out fSpeed);
          // Only positive speeds are applied; 0 or an unparsable value keeps the current speed.
          if (fSpeed > 0)
          {
            SetSpeed(fSpeed);
          }
          break;
        }
      default:
        {
          break;
        }
    }
    return ActionResult.Sucess;
  }

}
