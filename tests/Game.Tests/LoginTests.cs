using System.Linq;
using UnityEngine;
using Xunit;

// The start to the main city, and the account jobs.
[Collection("Game")]
public class LoginTests
{
	readonly GameFixture m_Game;

	public LoginTests(GameFixture game)
	{
		m_Game = game;
		m_Game.ToMainCity();
	}

	[Fact]
	public void NewAccountReachesMainCity()
	{
		Assert.NotNull(IGameUI<MainTop>.Instance(false));
		Assert.NotNull(IGameUI<MainBottom>.Instance(false));
		Assert.NotNull(IGameUI<MainHead>.Instance(false));
		Assert.Equal(120u, SceneManager.m_CurMapConfig.m_uMapID);
		Assert.False(string.IsNullOrEmpty(RoleInfo.m_strName));
	}

	// The town's NPCs (login.txt's SC_NPC, built on map 120): each idles into its special idle and
	// speaks its DIALOG_NPC_ line in its bubble; MoveToNpc (the scene's tap on one) walks the role
	// to it over the main city's navigation mesh, and it turns and speaks; the settings' NPC-name
	// switch hides and shows their names.
	[Fact]
	public void TownNpcsSpeakAndAreWalkedTo()
	{
		Assert.Equal(new[] { "Elder Mo", "Smith Tao", "Scout Lan" }, NpcManager.m_NpcObjects.Select(n => n._objNpc.m_strObjectName));
		NpcManager.m_NpcObjects.ForEach(n => n._fAnimTime = 0f);
		m_Game.Frames(2);
		Assert.All(NpcManager.m_NpcObjects, n => Assert.Equal(StringManager.GetString("DIALOG_" + n._objNpc.m_ObjectID), Bubble(n._objNpc)));
		Assert.True(m_Game.RunUntil(() => NpcManager.m_NpcObjects.TrueForAll(n => n._objNpc.m_DialogRender.m_uiPanel == null)), "bubbles gone");

		SceneObject npc = ObjectManager.GetObjectById("NPC_2");
		Quaternion before = npc.m_qRotation;
		NpcManager.MoveToNpc(npc);
		Assert.True(m_Game.RunUntil(() => npc.m_DialogRender.m_uiPanel != null), "walked to the NPC");
		Assert.InRange(Vector3.Distance(npc.m_Position, ObjectManager.m_RoleObject.m_Position), 0.5f, 1.5f);
		Assert.NotEqual(before, npc.m_qRotation);
		Assert.Equal("My blades are the sharpest in the land.", Bubble(npc));

		m_Game.OpenOther(UIPopOtherMenu.MenuType.eSetting);
		UIPanel settings = GameFixture.Panel("ui/uisystemset.xml");
		m_Game.Click(settings, "npcnameimg");
		Assert.True(NpcManager.m_NpcObjects.TrueForAll(n => !n._objNpc.m_NameRender.m_uiPanel.m_bVisible), "names hidden");
		m_Game.Click(settings, "npcnameimg");
		Assert.True(NpcManager.m_NpcObjects.TrueForAll(n => n._objNpc.m_NameRender.m_uiPanel.m_bVisible), "names shown");
		Assert.Contains("Elder Mo", ((UIText)NpcManager.m_NpcObjects[0]._objNpc.m_NameRender.m_uiPanel.GetObject("objectname", UIObject.UIObjectType.Text)).m_strText);
		m_Game.Click(settings, "closebtn");
	}

	// The main city entered at level 3 (a login whose role is level 3) plays the cutscene q000_0.xml
	// (config/newcg, a blank placeholder) with its skip control; it ends with the role and the main
	// screens shown.
	[Fact]
	public void LevelThreeCutscenePlaysAndEnds()
	{
		LoginManager.ShowLogin(true);
		m_Game.Server.Replies = ServerReplies.Parse(m_Game.LoginReplies.Replace(" level=1 job=", " level=3 job="));
		try
		{
			m_Game.Login("tester01", true, () => CGManager.m_bPlaying);
			Assert.Equal("q000_0.xml", CGManager.m_strCGName);
			Assert.NotNull(GameFixture.Panel("ui/battle_skip.xml"));
			Assert.False(ObjectManager.m_RoleObject.m_bVisible);
			Assert.True(m_Game.RunUntil(() => !CGManager.m_bPlaying && IGameUI<MainTop>.Instance(false) != null && IGameUI<MainBottom>.Instance(false) != null), "cutscene ends");
			Assert.True(ObjectManager.m_RoleObject.m_bVisible);
			Assert.Null(GameFixture.Panel("ui/battle_skip.xml"));
		}
		finally
		{
			LoginManager.ShowLogin(true);
			m_Game.Server.Replies = ServerReplies.Parse(m_Game.LoginReplies);
			m_Game.Login("tester01", true);
		}
	}

	static string Bubble(SceneObject npc)
	{
		UIPanel bubble = npc.m_DialogRender.m_uiPanel;
		return bubble == null ? null : ((UIText)bubble.GetObject("txt_dialog_content", UIObject.UIObjectType.Text)).m_strText;
	}
}
