/*
 * Defines the base type for panel widgets and a collection that builds, stores and walks them.
 * UIObjectCollection.LoadConfig reads each XML child and maps its tag to a type. AddObject creates
 * the concrete subclass, and LoadConfig then applies the rect, keyframe, vertical alignment,
 * position-animation and alpha-animation attributes. It then snapshots the geometry with
 * InitPosition and hands the node to the subclass's own LoadConfig. Initialize is left for a
 * separate call, while CloneObject and Clone run it themselves. Each m_Rect is relative to the
 * owning UIPanel's m_fX/m_fY, and most setters mark that panel for a mesh rebuild through
 * UIMeshBuilder.AddBuildMesh.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System;
using System.Text;

///
/// UIObject
/// 
internal abstract class UIObject
{
    /// <summary>
    /// The integer overloads GetObject(string,int) and SetCallBack(...,int) cast straight to this
    /// enum, so the order of members is their numbering. TypeMax is both the unset default of
    /// m_eType and the "any type" wildcard in GetObject.
    /// </summary>
    internal enum UIObjectType
    {
        Object3D,
        Image,
        Button,
        Icon,
        Text,
        Edit,
        List,
        Slider,
        Progress,
        ScrollScene,
        TypeMax
    }

    // Object states passed to SetState; gray is UIButton's disabled state.
    internal static class OBJECT_STATE
    {
        /// <summary>
        /// Gray shares its value with UIButton.BSDisable.
        /// </summary>
        internal const int STATE_GRAY = UIButton.BSDisable;
    }

    internal int m_myId;
    //一些辅助变量
    internal UIObject m_uFatherObj = null;//父节点指针
    internal uint m_uOppositeType = 0;//不为0表示有相反控件
    internal OppositeDistance m_OppositeDistance = new OppositeDistance();//和父节点的边距
    internal class OppositeDistance
    {
        internal float m_fTop = 0;
        internal float m_fLeft = 0;
        internal float m_fRight = 0;
        internal float m_fDown = 0;

    };
    
    //成员变量
    internal UIObjectType m_eType = UIObjectType.TypeMax;
    internal string m_strName = "";//对象名
    internal bool m_bVisible = true;

    internal bool m_bClickEnable = true;//是否响应点击事件
    internal float m_fInitX = 0, m_fInitY = 0;//初始配置位置
    internal float m_fInitWidth = 0, m_fInitHeight = 0;//初始宽高
    internal float m_fWidth = 0, m_fHeight = 0;//当前宽高
    /// <summary>
    /// AddObject, CloneObject, Clone and SetDepth assign this. SortObject orders the list by it.
    /// </summary>
    internal float m_fDepth = 0;//层深度
    /// <summary>
    /// SetColor(Color32) writes this value over the alpha of any color it is given.
    /// </summary>
    internal float m_fAlpha = 1.0f;//透明度

    //alpha动画
    internal float m_fAlphaStart = 1.0f;
    internal float m_fAlphaEnd = 1.0f;
    internal float m_fAlphaTime = 0.0f;

    //位置动画参数
    internal float m_fAnimX = 0;
    internal float m_fAnimY = 0;
    internal float m_fAnimLength = 0;
    internal float m_fAnimAccel = 0;
    internal float m_fAnimBackTime = 0.0f;
    internal float m_fAnimBackLength = 0.0f;

    internal bool m_bAlphaComplete = false;
    internal bool m_bAnimComplete = false;
    internal bool m_bAnimBackComplete = false;
    internal float m_fAnimBackStartTime= 0.0f;

    //一些状态
    internal UnityEngine.Color32 m_Color = UnityEngine.Color.white;
    /// <summary>
    /// Null means no transform. SetMatrix leaves it null for the identity case.
    /// </summary>
    internal UIMatrix m_Matrix = null;
    internal KeyFrameConverter m_KeyFrame = null;
    /// <summary>
    /// Pivot choice for SetMatrix: 1 means centre and 2 means right or bottom edge, and any other
    /// value keeps the left or top edge. The "keyalign" attribute overrides the default of 1,1.
    /// </summary>
    internal int m_nMatrixAlignX = 1;
    internal int m_nMatrixAlignY = 1;

    /// <summary>
    /// Panel-relative rectangle. GetWorldPosition adds the owner's offset to turn it into world
    /// space.
    /// </summary>
    internal UIRect m_Rect = new UIRect();		//对象矩形区域
    internal UIPanel m_pOwner = null;			//所属模块
    internal UIObjectCollection m_pCollect = null;	//所属对象集合
    internal object m_UserData = null;		//用户数据
    internal Hashtable m_DataTable = null;       //用户自定义key-value数据结构

    /// <summary>
    /// A hidden object never reports a hit, whatever its rect.
    /// </summary>
    internal virtual bool PointInObject(float fX, float fY)		//屏幕点是否在对象上
    {
        if (m_bVisible)
            return m_Rect.PointInRect(fX, fY);
        return false;
    }

    internal abstract void Destroy();//销毁对象，释放内存并移出管理器

    internal abstract void CloneFrom(UIObject obj);		//将相关属性拷入
    
    internal abstract void LoadConfig(SecurityElement node, ref float fPositionZ);	//读取 xml 节点内容初始化

    internal abstract void Initialize();		//在设置相关属性后调用初始化控件

    internal abstract void CollectMesh();		//收集绘制信息


    internal abstract void OnMouseDown(InputManager.InputState state);			//输入消息函数
    internal abstract void OnMouseUP(InputManager.InputState state);
    internal abstract void OnMouseMove(InputManager.InputState state);
    
    internal virtual void OnUpdate()	{}			//动画更新函数

	//内部辅助方法
	internal void	InitRenderRect(UnityEngine.Vector2 vPos, UIRender render, float fScale = 1.0f)	//根据贴图UV设置对象矩形，一般在AddObject后调用，fScale为扩展比例
	{
		// The size is the UV fraction times the owner's pixel size. A UV span of 0.25 over a
		// 512-wide owner gives 128.
		float	fWidth = render.m_rcUV.GetWidth() * render.m_pOwner.m_nWidth;
		float	fHeight = render.m_rcUV.GetHeight() * render.m_pOwner.m_nHeight;
		float	fX = vPos.x;
		float	fY = vPos.y;
		if ( fScale != 1.0f )
		{
			// The object grows or shrinks around its centre. With fScale 1.5 and width 100,
			// fDWidth is 50, so left moves 25 back and the width becomes 150.
			fScale -= 1.0f;
			float fDWidth = fWidth * fScale;
			float fDHeight = fHeight * fScale;
            m_Rect.SetSize(fX - fDWidth / 2.0f, fY - fDHeight / 2.0f, fWidth + fDWidth, fHeight + fDHeight);
		}
		else
            m_Rect.SetSize(fX, fY, fWidth, fHeight);
		InitPosition();		
	}

	/// <summary>
	/// Copies the current rect into both the initial and current size fields. It must run after the
	/// rect is final, as LoadConfig does once alignment is applied.
	/// </summary>
	internal	void	InitPosition()	//相对父coll窗口的位置
	{
		m_fInitX = m_Rect.m_fLeft;
		m_fInitY = m_Rect.m_fTop;
		m_fWidth = m_Rect.GetWidth();
		m_fHeight = m_Rect.GetHeight();
		m_fInitWidth = m_Rect.GetWidth();
		m_fInitHeight = m_Rect.GetHeight();
	}

	/// <summary>
	/// The right and bottom edges come from m_fWidth/m_fHeight, not from the rect. A size set only
	/// through SetSize is replaced by the stored size on the next move.
	/// </summary>
	internal	void	SetPosition(float fX, float fY)
	{
        m_Rect.m_fLeft = fX;
        m_Rect.m_fTop = fY;
        m_Rect.m_fRight = fX + m_fWidth;
        m_Rect.m_fBottom = fY + m_fHeight;
        UIMeshBuilder.AddBuildMesh(m_pOwner);

	}

    /// <summary>
    /// Inverse of GetWorldPosition. Subtracting the owner panel's origin gives the coordinates
    /// m_Rect uses.
    /// </summary>
    internal void GetLocalPosition(float world_x, float world_y,out float fx,out float fy)
    {
        fx = world_x - m_pOwner.m_fX;
        fy = world_y - m_pOwner.m_fY;
    }

	internal	void	SetWorldPosition(float fX, float fY)
	{
		SetPosition(fX - m_pOwner.m_fX, fY - m_pOwner.m_fY);
	}

    /// <summary>
    /// Changes only the rect. m_fWidth/m_fHeight stay as they were, and no mesh rebuild is
    /// requested.
    /// </summary>
    internal	void	SetSize(float fWidth, float fHeight)
	{
		m_Rect.m_fRight = m_Rect.m_fLeft + fWidth;
		m_Rect.m_fBottom = m_Rect.m_fTop + fHeight;
	}

    internal void SetVisible(bool bVisible)
	{
        // The rebuild is queued only when the flag really changes, so repeated calls with the same
        // value cost nothing.
        if (m_bVisible != bVisible)
        {
            m_bVisible = bVisible;
            UIMeshBuilder.AddBuildMesh(m_pOwner);
        }
	}

	internal	void	GetWorldPosition(out float fX, out float fY)
	{
		fX = m_Rect.m_fLeft + m_pOwner.m_fX;
		fY = m_Rect.m_fTop + m_pOwner.m_fY;
	}

	internal	UnityEngine.Vector2 GetWorldPosition()
	{
		UnityEngine.Vector2 vPos =new UnityEngine.Vector2();
		GetWorldPosition(out vPos.x,out vPos.y);
		return vPos;
	}

	internal void	SetColor(uint uColor)		//base is 0xffffffff
	{
		// Unpacks ARGB: 0x80FF0000 gives r 255, g 0, b 0, a 128.
		m_Color = new UnityEngine.Color32((byte)((uColor>>16)&0xff), (byte)((uColor>>8)&0xff), (byte)(uColor&0xff), (byte)((uColor>>24)&0xff));
		UIMeshBuilder.AddBuildMesh(m_pOwner);
	}

	internal void	SetColor(UnityEngine.Color32 color)
	{
		m_Color = color;
        m_Color.a = (byte)(m_fAlpha * 255);
		UIMeshBuilder.AddBuildMesh(m_pOwner);
	}

	internal void	SetAlpha(float fAlpha)     //0.0~1.0f
	{
        // Only the upper bound is clamped, so 1.3 is stored as 1.0 and gives alpha byte 255.
        if (fAlpha > 1.0f)
            fAlpha = 1.0f;
        m_fAlpha = fAlpha;
        m_Color.a = (byte)(fAlpha * 255);
		UIMeshBuilder.AddBuildMesh(m_pOwner);
	}

	internal void  SetMatrix(float fRotate, float fScaleX, float fScaleY, float fPosX, float fPosY, float fRotateCenterXOffset, float fRotateCenterYOffset)
	{
		// Any non-identity parameter builds a new matrix. All defaults clear it, so rendering
		// skips the transform.
		if (fRotate != 0 || fScaleX != 1 || fScaleY != 1 || fPosX != 0 || fPosY != 0)
		{
			m_Matrix = new UIMatrix();

			float fX = m_Rect.m_fLeft;
			float fY = m_Rect.m_fTop;
			
			// Picks the pivot from the alignment. With left 10, width 100 and align 1, the pivot x
			// is 60. With align 2 it is 110.
			if (m_nMatrixAlignX == 1)
				fX = fX + m_Rect.GetWidth() / 2f;
			else if (m_nMatrixAlignX == 2)
				fX = fX + m_Rect.GetWidth();

			if (m_nMatrixAlignY == 1)
				fY = fY + m_Rect.GetHeight() / 2f;
			else if (m_nMatrixAlignY == 2)
				fY = fY + m_Rect.GetHeight();
			
			// 0.017453292 is pi/180, which converts degrees to radians.
			m_Matrix.SetTranslation(fRotate * 0.017453292f, fScaleX, fScaleY, fPosX, fPosY, fX + fRotateCenterXOffset, fY + fRotateCenterYOffset);// 计算旋转矩阵
		}
		else
			m_Matrix = null;
	}
}

/// <summary>
/// Ordered list of a panel's widgets. List elements hold nested collections, and the text and depth
/// walks recurse into them.
/// </summary>
internal class UIObjectCollection
{
    /// <summary>
    /// GetObject scans from the end, so when two names match, the later entry wins.
    /// </summary>
    internal List<UIObject> m_ListObject = new List<UIObject>();

	internal	void LoadConfig(SecurityElement node, ref float fPositionZ, UIPanel pOwner)
	{
		if (node.Children == null)	return;
		foreach (SecurityElement child in node.Children)
		{
            UIObject.UIObjectType eType = UIObject.UIObjectType.TypeMax;
			switch (child.Tag)
			{
			case "object3d":	eType = UIObject.UIObjectType.Object3D;		break;
			case "image":		eType = UIObject.UIObjectType.Image;		break;
			case "button":		eType = UIObject.UIObjectType.Button;		break;
            case "icon":		eType = UIObject.UIObjectType.Icon;		break;
            case "text":		eType = UIObject.UIObjectType.Text;		break;
			case "edit":		eType = UIObject.UIObjectType.Edit;		break;
			case "list":		eType = UIObject.UIObjectType.List;		break;
			case "slider":		eType = UIObject.UIObjectType.Slider;		break;
			case "progress":	eType = UIObject.UIObjectType.Progress;		break;
			case "scrollscene":	eType = UIObject.UIObjectType.ScrollScene;	break;
			// Unknown tags are skipped before fPositionZ is lowered, so they use no depth step.
			default:			continue;
			}

			string strName = GameFile.GetXMLString(child, "name", "");
			UIObject pObject = this.AddObject(eType, strName, pOwner, UIObjectRender.GetUICameraDepth(fPositionZ));
			GameFile.GetXMLRectRegion(child, "rc", pObject.m_Rect, true);		
			
			//初始化关键帧动画
			uint uKeyFrame = GameFile.GetXMLUIntValue(child, "keyframe");
			if (uKeyFrame != 0)
			{
				pObject.m_KeyFrame = KeyFrameConfig.GetConfig(uKeyFrame);
				string [] keyAlign = GameFile.GetXMLString(child, "keyalign", "1,1").Split(',');
				// int.TryParse writes 0 when it fails, so "x,1" gives align X 0, the left edge. A
				// string without exactly two parts keeps 1,1.
				if (keyAlign.Length == 2)
				{
                    int.TryParse(keyAlign[0], out pObject.m_nMatrixAlignX);
                    int.TryParse(keyAlign[1], out pObject.m_nMatrixAlignY);
				}
			}

			//初始化横纵向对齐
			int align = GameFile.GetXMLIntValue(child, "align");
			// -1 means no alignment. 1 centres vertically on the UI screen, and 2 puts the object
			// at the bottom. Any other value, 0 included, still subtracts the owner's y. For
			// example, screen height 720, height 100, top 0 and align 1 give fy 310. With the
			// owner at y 200, top becomes 110.
			if (align != -1)
			{
				float height = pObject.m_Rect.GetHeight();
				float fy = pObject.m_Rect.m_fTop;
				if (align == 1)
				{//垂直居中
					fy += (UIManager.GetUIScreenHeight() - height) / 2;
				}
				else if (align == 2)
				{//靠下
					fy += UIManager.GetUIScreenHeight() - height;
				}
				
				pObject.m_Rect.m_fTop = fy - pOwner.m_fY;
				pObject.m_Rect.m_fBottom = pObject.m_Rect.m_fTop + height;
			}
			
			//初始化位置动画
			string strAnimInfo = GameFile.GetXMLString(child, "anim");
			if (strAnimInfo != null)
			{
				string[] values = strAnimInfo.Split(',');
				// Four parts give a plain animation and six add the back phase. Any other count
				// sets nothing, and a part that fails to parse becomes 0.
				if (values.Length == 4)
				{//不往后退的普通动画
					float.TryParse(values[0], out pObject.m_fAnimX);
					float.TryParse(values[1], out pObject.m_fAnimY);
					float.TryParse(values[2], out pObject.m_fAnimLength);
					float.TryParse(values[3], out pObject.m_fAnimAccel);
				}
				if(values.Length == 6) 
				{
					float.TryParse(values[0], out pObject.m_fAnimX);
					float.TryParse(values[1], out pObject.m_fAnimY);
					float.TryParse(values[2], out pObject.m_fAnimLength);
					float.TryParse(values[3], out pObject.m_fAnimAccel);
					float.TryParse(values[4], out pObject.m_fAnimBackTime);
					float.TryParse(values[5], out pObject.m_fAnimBackLength);
				}
			}

			//初始化alpha动画
			strAnimInfo = GameFile.GetXMLString(child, "alpha");
			if (strAnimInfo != null)
			{
				string[] values = strAnimInfo.Split(',');
				if (values.Length == 3)
				{//alpha动画
					float.TryParse(values[0], out pObject.m_fAlphaStart);
					float.TryParse(values[1], out pObject.m_fAlphaEnd);
					float.TryParse(values[2], out pObject.m_fAlphaTime);
				}
			}
			// Runs after alignment, so the stored initial position already includes the aligned
			// top.
			pObject.InitPosition();
			
			// The subclass gets fPositionZ by reference, so nested content can use depth steps
			// before this object's own step below.
			pObject.LoadConfig(child, ref fPositionZ);

			// next
			fPositionZ -= 0.1f;
		}
	}

	internal	void	Initialize()
	{
        int nCount = m_ListObject.Count;
		for(int i = 0; i < nCount; i++)
		{
			m_ListObject[i].Initialize();
		}
	}

	/// <summary>
	/// Destroys every object, then empties the list, so the collection can be reused or dropped.
	/// </summary>
	internal	void	Destroy()
	{
        int nCount = m_ListObject.Count;
        for (int i = 0; i < nCount; i++)
        {
            m_ListObject[i].Destroy();
        }

        m_ListObject.Clear();
	}

	/// <summary>
	/// For each index i, compares it with every j below nCount-1 and swaps when i's depth is
	/// greater. This moves larger depths toward lower indices.
	/// </summary>
	internal void SortObject()
	{
        int nCount = m_ListObject.Count;
        for (int i = 0; i < nCount; ++i)
        {
            for (int j = 0; j < nCount - 1; ++j)
            {
                if (m_ListObject[i].m_fDepth > m_ListObject[j].m_fDepth)
                {
                    UIObject pTempObj = m_ListObject[i];
                    m_ListObject[i] = m_ListObject[j];
                    m_ListObject[j] = pTempObj;
                }
            }
        }
	}

    /// <summary>
    /// Searches from the end. TypeMax matches any type. Returns null when nothing matches.
    /// </summary>
    internal UIObject GetObject(string strName, UIObject.UIObjectType eType = UIObject.UIObjectType.TypeMax)
	{
		for (int i = m_ListObject.Count - 1; i >= 0; i--)
        {
            UIObject obj = m_ListObject[i];
            if (obj.m_strName == strName && (eType == UIObject.UIObjectType.TypeMax || obj.m_eType == eType))
                return obj;
        }		
		return null;
	}

	/// <summary>
	/// The integer is cast to UIObjectType, so it must follow the enum's order.
	/// </summary>
	internal UIObject GetObject(string strName, int eType)
	{
		return GetObject(strName, (UIObject.UIObjectType)eType);
	}

	/// <summary>
	/// The clone is added to this collection, which may not be the source's, and keeps the source's
	/// owner panel. It is initialized before being returned.
	/// </summary>
	internal UIObject CloneObject(UIObject objSource, string strName = null)
	{
		// A null name reuses the source's name. Because lookup runs from the end, GetObject then
		// finds the clone first.
		UIObject pObject = this.AddObject(objSource.m_eType, strName != null ? strName : objSource.m_strName, objSource.m_pOwner, objSource.m_fDepth);
		pObject.m_fInitX = objSource.m_fInitX;;
		pObject.m_fInitY = objSource.m_fInitY;
		pObject.m_fInitWidth = objSource.m_fInitWidth;
		pObject.m_fInitHeight = objSource.m_fInitHeight;
		pObject.m_fWidth = objSource.m_fWidth;
		pObject.m_fHeight = objSource.m_fHeight;
		pObject.m_fDepth = objSource.m_fDepth;
		pObject.m_Rect.SetRect(objSource.m_Rect);
		pObject.CloneFrom(objSource);
		pObject.Initialize();

		return pObject;
	}

	/// <summary>
	/// eType must be one of the ten concrete kinds. TypeMax leaves pObject null, and the first
	/// assignment below throws.
	/// </summary>
	internal UIObject AddObject(UIObject.UIObjectType eType, string strName, UIPanel pOwner, float fDepth = 0f, int nInsert = -1)
	{
		UIObject pObject = null;
		switch(eType)
		{
		case UIObject.UIObjectType.Object3D:	pObject = new UIObject3D();		break;
		case UIObject.UIObjectType.Image:		pObject = new UIImage();		break;
		case UIObject.UIObjectType.Button:		pObject = new UIButton();		break;
        case UIObject.UIObjectType.Icon:		pObject = new UIIcon();		break;
        case UIObject.UIObjectType.Text:		pObject = new UIText();			break;
		case UIObject.UIObjectType.Edit:		pObject = new UIEdit();			break;
		case UIObject.UIObjectType.List:		pObject = new UIList();			break;
		case UIObject.UIObjectType.Slider:		pObject = new UISlider();		break;
		case UIObject.UIObjectType.Progress:	pObject = new UIProgress();		break;
		case UIObject.UIObjectType.ScrollScene:	pObject = new UIScrollScene();	break;
		}

		pObject.m_strName = strName;
		pObject.m_pOwner = pOwner;
		pObject.m_fDepth = fDepth;
		pObject.m_pCollect = this;

        // A negative nInsert appends. Any other value goes to List.Insert, which accepts only 0 to
        // Count.
        if (nInsert >= 0)
		{
			this.m_ListObject.Insert(nInsert,pObject);
		}
		else
		{
	       	this.m_ListObject.Add(pObject);
		}
		return pObject;
	}
	
	/// <summary>
	/// Copies every object first, then initializes them all in a second pass. Owners still point at
	/// the source panels. Alpha animation fields and the back-animation fields are not copied here.
	/// </summary>
	internal UIObjectCollection Clone()
	{
		UIObjectCollection pColl = new UIObjectCollection();
        int nCount = m_ListObject.Count;
		for (int i = 0; i < nCount; i++)
		{
            UIObject pObject = m_ListObject[i];
			UIObject pObjectNew = pColl.AddObject(pObject.m_eType, pObject.m_strName, pObject.m_pOwner, pObject.m_fDepth);
			pObjectNew.m_fInitX = pObject.m_fInitX;;
			pObjectNew.m_fInitY = pObject.m_fInitY;
			pObjectNew.m_fInitWidth = pObject.m_fInitWidth;
			pObjectNew.m_fInitHeight = pObject.m_fInitHeight;
			pObjectNew.m_fWidth = pObject.m_fWidth;
			pObjectNew.m_fHeight = pObject.m_fHeight;
			pObjectNew.m_fDepth = pObject.m_fDepth;
			pObjectNew.m_fAnimLength = pObject.m_fAnimLength;
			pObjectNew.m_fAnimAccel = pObject.m_fAnimAccel;
			pObjectNew.m_fAnimX = pObject.m_fAnimX;
			pObjectNew.m_fAnimY = pObject.m_fAnimY;
			pObjectNew.m_Rect.SetRect( pObject.m_Rect );
			pObjectNew.CloneFrom(pObject);
		}

        nCount = pColl.m_ListObject.Count;
		for (int i = 0; i < nCount; i++)
		{
            UIObject pObject = pColl.m_ListObject[i];
			pObject.Initialize();
		}

		return pColl;
	}

	/// <summary>
	/// Only Text objects add characters. Lists recurse into each element's collection, and every
	/// other type adds nothing.
	/// </summary>
	internal	void CollectTextString(StringBuilder builder)
	{
        int nCount = m_ListObject.Count;
        for (int i = 0; i < nCount; i++)
		{
            UIObject pObject = m_ListObject[i];
			if (pObject.m_eType == UIObject.UIObjectType.Text)
			{
                builder.Append(((UIText)pObject).m_strText);
			}
			else if (pObject.m_eType == UIObject.UIObjectType.List)
			{
				UIList pList = (UIList)pObject;
                int nElement = pList.m_ListElement.Count;
				for (int j = 0; j < nElement; j++)
					pList.m_ListElement[j].m_Collection.CollectTextString(builder);
			}
		}
	}

	/// <summary>
	/// Text is parsed whenever bParseText is set, even for hidden or scrolled-out items. Meshes are
	/// collected only for visible texts. List contents are drawn inside a clip rect that is pushed
	/// and popped around them.
	/// </summary>
	internal	void CollectTextMesh(bool bParseText, bool bCollectMesh)
	{
        int nCount = m_ListObject.Count;

        for (int i = 0; i < nCount; i++)
		{
            UIObject pObject = m_ListObject[i];
			if (pObject.m_eType == UIObject.UIObjectType.Text)
			{
				if (bParseText)
					UITextGenerator.ParseText((UIText)pObject);
		
				if (bCollectMesh && pObject.m_bVisible)
					pObject.CollectMesh();
			}
			else if (pObject.m_eType == UIObject.UIObjectType.List)
			{
				UIList pList = (UIList)pObject;
                int nElement = pList.m_ListElement.Count;
				
				UIMeshBuilder.PushClipRect(pList.m_Rect);

				for (int j = 0; j < nElement; j++)
				{
					UIList.Element elem = pList.m_ListElement[j];
					// An element gets meshes only if it overlaps [0, m_fListSize). Offset -30 with
					// size 40 reaches 10 and is drawn. With size 20 it ends at -10 and only gets
					// parsed.
					if (elem.m_fOffset + elem.m_fSize >= 0 && elem.m_fOffset < pList.m_fListSize)
						pList.m_ListElement[j].m_Collection.CollectTextMesh(bParseText, bCollectMesh && pObject.m_bVisible);
					else
						pList.m_ListElement[j].m_Collection.CollectTextMesh(bParseText, false);
				}

				UIMeshBuilder.PopClipRect();
			}
		}
	}

	/// <summary>
	/// User data is stored before the type check. Text and Progress have no callback field, so they
	/// only log an error, yet the object is still returned.
	/// </summary>
	internal	UIObject SetCallBack(string strName, UIManager.UICallBackDelegate callback, UIObject.UIObjectType eType = UIObject.UIObjectType.TypeMax, object pUserData = null)
	{
		UIObject pObjectBase = GetObject(strName, eType);
		if (pObjectBase == null)
			return null;

		pObjectBase.m_UserData = pUserData;

		switch(pObjectBase.m_eType)
		{
		case UIObject.UIObjectType.Object3D:	((UIObject3D)pObjectBase).m_pCallBack = callback;		break;
		case UIObject.UIObjectType.Image:		((UIImage)pObjectBase).m_pCallBack = callback;			break;
		case UIObject.UIObjectType.Button:		((UIButton)pObjectBase).m_pCallBack = callback;			break;
		case UIObject.UIObjectType.Icon:		((UIIcon)pObjectBase).m_pCallBack = callback;				break;
		case UIObject.UIObjectType.Edit:		((UIEdit)pObjectBase).m_pCallBack = callback;			break;
		case UIObject.UIObjectType.List:		((UIList)pObjectBase).m_pCallBack = callback;			break;
		case UIObject.UIObjectType.Slider:		((UISlider)pObjectBase).m_pCallBack = callback;			break;
		case UIObject.UIObjectType.ScrollScene: ((UIScrollScene)pObjectBase).m_pCallBack = callback;	break;
        default:
            MainLoop.LogError("failed SetCallBack:" + strName);
		break;
		}
		return pObjectBase;
	}

	internal	UIObject SetCallBack(string strName, UIManager.UICallBackDelegate callback, int eType, object pUserData = null)
	{
		return SetCallBack(strName, callback, (UIObject.UIObjectType)eType, pUserData);
	}

	/// <summary>
	/// The lookup is limited to Text, so the cast only ever sees a UIText or null.
	/// </summary>
	internal	UIText SetText(string strName, string strText)
	{
		UIText pText = (UIText)GetObject(strName, UIObject.UIObjectType.Text);
		if (pText != null)
			pText.SetText(strText);
		return pText;
	}

    /// <summary>
    /// Matches any type by name. Returns null and changes nothing when the name is absent.
    /// </summary>
    internal UIObject SetObjectVisible(string strName, bool bVisible)
	{
		UIObject pObject = GetObject(strName);
		if (pObject != null)
			pObject.SetVisible(bVisible);

		return pObject;
    }

	/// <summary>
	/// Hands out depths depth-first. A list takes none itself, but its element collections use
	/// steps, and the list then adds one step of its own. Starting at 5, take an image, a list of
	/// two single-text elements, then a button. The image gets depth(5). The texts get 4.9 and 4.8,
	/// the list's step leaves 4.6, and the button gets depth(4.6).
	/// </summary>
	internal void SetDepth(ref float fDepth)
	{
        int nCount = m_ListObject.Count;
        for (int i = 0; i < nCount; i++)
		{
            UIObject pObject = m_ListObject[i];

			if (pObject.m_eType == UIObject.UIObjectType.List)
			{
				UIList pList = (UIList)pObject;
                int nElement = pList.m_ListElement.Count;
				for (int j = 0; j < nElement; j++)
				{
					pList.m_ListElement[j].m_Collection.SetDepth(ref fDepth);
				}
			}
			else
				pObject.m_fDepth =  UIObjectRender.GetUICameraDepth(fDepth);

			fDepth -= 0.1f;
		}
	}
}
