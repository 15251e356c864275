/*
 * A popup panel for picking a color from ChatManage.m_colorData, with an animated open and close.
 * OnCreate loads the panel and saves the layout rects of the background, each selection mark and
 * each color icon. It also wires each icon's click to OnImageSizeClick. OnUpdate plays the opening
 * animation over m_totalAnimationTime, and OnClickClose resets the shared timer so the reverse
 * animation runs and then closes the UI. Icon clicks are ignored while either animation runs;
 * otherwise a click sets the color and refreshes which mark is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class UIChatDanMuSetColor : IGameUI<UIChatDanMuSetColor>
{
	protected override void OnCreate()
	{
		// If the panel cannot be created, this only logs and returns, so none of the setup below
		// runs.
		this.m_uiPanel = UIManager.CreatePanel("ui/uichatdanmusetcolor.xml");
		if (this.m_uiPanel == null)
		{
			Debug.Log("ui/uichatdanmusetcolor.xml is error");
			return;
		}
		// Pressing space starts the closing animation through OnClickClose.
		this.m_uiPanel.m_SpaceCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
		this.m_backImage = (UIImage)this.m_uiPanel.GetObject("lt_biaoqingbg", UIObject.UIObjectType.Image);
		// Keeps the background's layout rect in its own UIRect, which both animations read as the
		// full-size target while they rewrite m_backImage.m_Rect each frame.
		this.m_backImageRect = new UIRect();
		this.m_backImageRect.SetRect(this.m_backImage.m_Rect);
		// Zeroing the shared timer makes the next OnUpdate start the opening animation from
		// progress 0.
		this.m_addPlayAnimationTime = 0f;
		this.m_close = false;
		// Slots are named by position rather than by color id, so keys 5 and 9 map to
		// "zitiyansexuanzhong0"/"size0" and "zitiyansexuanzhong1"/"size1".
		int slotIdx = 0;
		// Walks the keys in the dictionary's enumeration order; OnImageSizeClick repeats the same
		// walk, so its slot numbers pair with the same colors.
		ArrayList arrayList = new ArrayList(ChatManage.m_colorData.Keys);
		foreach (uint colorId in arrayList)
		{
			ChatDanMuColorData chatDanMuColorData = (ChatDanMuColorData)ChatManage.m_colorData[colorId];
			if (chatDanMuColorData != null)
			{
				UIImage uiimage = (UIImage)this.m_uiPanel.GetObject("zitiyansexuanzhong" + slotIdx, UIObject.UIObjectType.Image);
				if (uiimage != null)
				{
					UIRect uirect = new UIRect();
					uirect.SetRect(uiimage.m_Rect);
					UIChatDanMuSetColor.AnimationColorData markAnimData = new UIChatDanMuSetColor.AnimationColorData
					{
						m_image = uiimage,
						m_rect = uirect,
						m_vec = new Vector2(uiimage.m_fInitX, uiimage.m_fInitY)
					};
					// Marks are recorded as well as icons, so both grow and fade with the panel.
					this.m_ChatImageSize.Add(markAnimData);
					// Only the mark for the saved color id starts visible; the uint key is widened
					// to long for the comparison.
					if (ConfigManager.m_UserData.m_danMuColorId == (long)((ulong)colorId))
					{
						uiimage.SetVisible(true);
					}
					else
					{
						uiimage.SetVisible(false);
					}
				}
				UIImage uiimage2 = (UIImage)this.m_uiPanel.GetObject("size" + slotIdx, UIObject.UIObjectType.Image);
				if (uiimage2 != null)
				{
					// The slot index advances only when an icon image exists, so a missing "size"
					// image makes the next color reuse the same slot names.
					slotIdx++;
					// Copied into a local so that each delegate captures its own color id.
					uint idx = colorId;
					uiimage2.m_pCallBack = delegate()
					{
						this.OnImageSizeClick(idx);
					};
					uiimage2.Load(chatDanMuColorData.m_icon, false);
					UIRect uirect2 = new UIRect();
					uirect2.SetRect(uiimage2.m_Rect);
					UIChatDanMuSetColor.AnimationColorData iconAnimData = new UIChatDanMuSetColor.AnimationColorData
					{
						m_image = uiimage2,
						m_rect = uirect2,
						m_vec = new Vector2(uiimage2.m_fInitX, uiimage2.m_fInitY)
					};
					this.m_ChatImageSize.Add(iconAnimData);
				}
			}
		}
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}

	/// <summary>
	/// At most one of these does work in a frame, because the opening animation returns as soon as
	/// m_close is set.
	/// </summary>
	internal override void OnUpdate()
	{
		this.playBackImageAnimation();
		this.playBackImageBackAnimation();
	}

	private void OnClickClose()
	{
		this.m_close = true;
		// Restarting the timer at 0 gives the closing animation its full 0.4 seconds; clearing the
		// callback keeps a second space press from restarting it.
		this.m_addPlayAnimationTime = 0f;
		this.m_uiPanel.m_SpaceCallBack = null;
	}

	/// <summary>
	/// Eases the panel scale from 0 to 1 over m_total_time (0.5 seconds), then sets m_moveOver so
	/// later calls do nothing.
	/// </summary>
	internal void moveScale()
	{
		if (this.m_moveOver)
		{
			return;
		}
		this.m_addTime += GameRoot.m_fTimeSinceLastFrame;
		if (this.m_addTime > this.m_total_time)
		{
			this.m_moveOver = true;
			this.m_addTime = this.m_total_time;
		}
		// (1 - cos(pi*t/T)) / 2: at t = 0.25 with T = 0.5, cos(pi/2) = 0, so scale = 0.5.
		float scale = -0.5f * ((float)Math.Cos((double)(3.14159274f * this.m_addTime / this.m_total_time)) - 1f);
		this.m_uiPanel.m_vScale = new Vector3(scale, scale, scale);
	}

	private void playBackImageAnimation()
	{
		// Does nothing once the opening has finished or the closing animation has begun.
		if (this.m_addPlayAnimationTime >= this.m_totalAnimationTime || this.m_close)
		{
			return;
		}
		this.m_addPlayAnimationTime += GameRoot.m_fTimeSinceLastFrame;
		// Clamping makes the last frame land exactly on progress 1, the layout size.
		if (this.m_addPlayAnimationTime >= this.m_totalAnimationTime)
		{
			this.m_addPlayAnimationTime = this.m_totalAnimationTime;
		}
		// Same cosine ease over m_totalAnimationTime (0.4). At 0.2 seconds progress is 0.5.
		float progress = -0.5f * ((float)Math.Cos((double)(3.14159274f * this.m_addPlayAnimationTime / this.m_totalAnimationTime)) - 1f);
		UIRect uirect = new UIRect();
		// Grows the rect from its fixed left and bottom edges. At progress = 0.5 it covers half the
		// saved width and height.
		uirect.m_fRight = this.m_backImageRect.m_fLeft + (this.m_backImageRect.m_fRight - this.m_backImageRect.m_fLeft) * progress;
		uirect.m_fTop = this.m_backImageRect.m_fBottom - (this.m_backImageRect.m_fBottom - this.m_backImageRect.m_fTop) * progress;
		uirect.m_fLeft = this.m_backImageRect.m_fLeft;
		uirect.m_fBottom = this.m_backImageRect.m_fBottom;
		this.m_backImage.m_Rect.SetRect(uirect);
		for (int i = 0; i < this.m_ChatImageSize.Count; i++)
		{
			UIChatDanMuSetColor.AnimationColorData animationColorData = this.m_ChatImageSize[i];
			uirect = new UIRect();
			uirect.m_fRight = animationColorData.m_rect.m_fLeft + (animationColorData.m_rect.m_fRight - animationColorData.m_rect.m_fLeft) * progress;
			uirect.m_fTop = animationColorData.m_rect.m_fBottom - (animationColorData.m_rect.m_fBottom - animationColorData.m_rect.m_fTop) * progress;
			uirect.m_fLeft = animationColorData.m_rect.m_fLeft;
			uirect.m_fBottom = animationColorData.m_rect.m_fBottom;
			// Shifts each icon toward the background's bottom-left corner by (1 - progress). At progress = 0
			// every icon sits on that corner, and at progress = 1 it rests at its layout position.
			float offsetX = (animationColorData.m_rect.m_fLeft - this.m_backImageRect.m_fLeft) * (1f - progress);
			float offsetY = (this.m_backImageRect.m_fBottom - animationColorData.m_rect.m_fBottom) * (1f - progress);
			uirect.m_fLeft -= offsetX;
			uirect.m_fRight -= offsetX;
			uirect.m_fTop += offsetY;
			uirect.m_fBottom += offsetY;
			// The images fade in together with their growth.
			animationColorData.m_image.SetAlpha(progress);
			animationColorData.m_image.m_Rect.SetRect(uirect);
		}
		// Queues the panel for a mesh rebuild so the new rects and alpha are drawn.
		UIMeshBuilder.AddBuildMesh(this.m_uiPanel);
	}

	private void playBackImageBackAnimation()
	{
		if (!this.m_close)
		{
			return;
		}
		// Closing happens on the first frame after the reverse animation has reached its end.
		if (this.m_addPlayAnimationTime >= this.m_totalAnimationTime)
		{
			IGameUI<UIChatDanMuSetColor>.Close(false);
			return;
		}
		this.m_addPlayAnimationTime += GameRoot.m_fTimeSinceLastFrame;
		if (this.m_addPlayAnimationTime >= this.m_totalAnimationTime)
		{
			this.m_addPlayAnimationTime = this.m_totalAnimationTime;
		}
		float progress = -0.5f * ((float)Math.Cos((double)(3.14159274f * this.m_addPlayAnimationTime / this.m_totalAnimationTime)) - 1f);
		// Inverting the ease plays the opening backwards. At 0.1 seconds, (1 - cos(pi/4)) / 2 ≈
		// 0.146, so progress ≈ 0.854.
		progress = 1f - progress;
		UIRect uirect = new UIRect();
		uirect.m_fRight = this.m_backImageRect.m_fLeft + (this.m_backImageRect.m_fRight - this.m_backImageRect.m_fLeft) * progress;
		uirect.m_fTop = this.m_backImageRect.m_fBottom - (this.m_backImageRect.m_fBottom - this.m_backImageRect.m_fTop) * progress;
		uirect.m_fLeft = this.m_backImageRect.m_fLeft;
		uirect.m_fBottom = this.m_backImageRect.m_fBottom;
		this.m_backImage.m_Rect.SetRect(uirect);
		for (int i = 0; i < this.m_ChatImageSize.Count; i++)
		{
			UIChatDanMuSetColor.AnimationColorData animationColorData = this.m_ChatImageSize[i];
			uirect = new UIRect();
			uirect.m_fRight = animationColorData.m_rect.m_fLeft + (animationColorData.m_rect.m_fRight - animationColorData.m_rect.m_fLeft) * progress;
			uirect.m_fTop = animationColorData.m_rect.m_fBottom - (animationColorData.m_rect.m_fBottom - animationColorData.m_rect.m_fTop) * progress;
			uirect.m_fLeft = animationColorData.m_rect.m_fLeft;
			uirect.m_fBottom = animationColorData.m_rect.m_fBottom;
			float offsetX = (animationColorData.m_rect.m_fLeft - this.m_backImageRect.m_fLeft) * (1f - progress);
			float offsetY = (this.m_backImageRect.m_fBottom - animationColorData.m_rect.m_fBottom) * (1f - progress);
			uirect.m_fLeft -= offsetX;
			uirect.m_fRight -= offsetX;
			uirect.m_fTop += offsetY;
			uirect.m_fBottom += offsetY;
			animationColorData.m_image.SetAlpha(progress);
			animationColorData.m_image.m_Rect.SetRect(uirect);
		}
		UIMeshBuilder.AddBuildMesh(this.m_uiPanel);
	}

	/// <summary>
	/// Clears only the close flag and leaves the timer unchanged.
	/// </summary>
	internal void openUi()
	{
		this.m_close = false;
	}

	internal void OnImageSizeClick(uint idx)
	{
		// Clicks are ignored until the timer reaches its end, which is during opening and during
		// closing.
		if (this.m_addPlayAnimationTime < this.m_totalAnimationTime)
		{
			return;
		}
		// The refresh below reads m_danMuColorId after this call, so the visible mark follows
		// whatever value this call leaves there.
		ChatManage.setChatDanMuColor(idx);
		int slotIdx = 0;
		ArrayList arrayList = new ArrayList(ChatManage.m_colorData.Keys);
		foreach (uint colorId in arrayList)
		{
			ChatDanMuColorData chatDanMuColorData = (ChatDanMuColorData)ChatManage.m_colorData[colorId];
			if (chatDanMuColorData != null)
			{
				UIImage uiimage = (UIImage)this.m_uiPanel.GetObject("zitiyansexuanzhong" + slotIdx, UIObject.UIObjectType.Image);
				if (uiimage != null)
				{
					// Here the slot advances on finding a mark; it lines up with OnCreate's slots
					// when every slot has both a mark and an icon.
					slotIdx++;
					if (ConfigManager.m_UserData.m_danMuColorId == (long)((ulong)colorId))
					{
						uiimage.SetVisible(true);
					}
					else
					{
						uiimage.SetVisible(false);
					}
				}
			}
		}
	}

	internal UIPanel m_uiPanel = null;

	internal float m_addTime = 0f;

	/// <summary>
	/// Duration in seconds of the moveScale ease.
	/// </summary>
	internal float m_total_time = 0.5f;

	internal uint m_total_dir = 230u;

	internal bool m_moveOver = false;

	internal float m_panel_fy = 0f;

	internal bool m_remove = false;

	private UIImage m_backImage = null;

	private UIRect m_backImageRect = null;

	/// <summary>
	/// Shared by the opening and closing animations, and also used by OnImageSizeClick to decide
	/// whether clicks are accepted.
	/// </summary>
	private float m_addPlayAnimationTime = 0f;

	/// <summary>
	/// Duration in seconds of each of the two animations.
	/// </summary>
	private float m_totalAnimationTime = 0.4f;

	/// <summary>
	/// Holds marks and icons in creation order, each with its layout rect, so both animations can
	/// recompute every rect from the original.
	/// </summary>
	private List<UIChatDanMuSetColor.AnimationColorData> m_ChatImageSize = new List<UIChatDanMuSetColor.AnimationColorData>();

	private bool m_close = false;

	/// <summary>
	/// Pairs an image with the copy of its layout rect that the animations scale from.
	/// </summary>
	private class AnimationColorData
	{
		internal UIImage m_image;

		internal UIRect m_rect;

		internal Vector2 m_vec;
	}
}
