/*
 * Shows a string as a row of sprites, with one pooled child GameObject per character. Each
 * character is looked up in spriteCharDataArray and drawn with the sprite at the same index of
 * spriteArray. Setting data grows the pool, resets and activates the units, assigns sprites and
 * colour, then UpdatePosition lays them out by alignment. Units are UI Images when parentIsCanvas
 * is set and SpriteRenderers otherwise, and later passes fetch the type the flag names, so it must
 * not change once units exist. Units past the string are deactivated and kept for reuse; only
 * Reset destroys them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 拼接块字符串
/// </summary>
public class BlUISpriteStringPanel : MonoBehaviour
{

    #region public members

    /// <summary>
    /// 是否为UI下对象
    /// </summary>
    public bool parentIsCanvas;

    /// <summary>
    /// sprite的排序层
    /// </summary>
    public string spriteSortingLayer;

    /// <summary>
    /// sprite的排序
    /// </summary>
    public int spriteSortingOrder;

    /// <summary>
    /// 块的对齐方式
    /// </summary>
    public AlignmentHorizontal alignmentHorizontal;

    /// <summary>
    /// 在水平与垂直方向相对于块的宽高的比值
    /// 暂时只支持x,y设置为0
    /// </summary>
    public Vector2 intervalBetweenSprites;

    /// <summary>
    /// 字符
    /// </summary>
    public char[] spriteCharDataArray;

    /// <summary>
    /// 用于显示的块
    /// </summary>
    public Sprite[] spriteArray;

    /// <summary>
    /// 颜色
    /// </summary>
    public Color color = XColorHelper.Create(1f, 1f, 1f, 1f);

    /// <summary>
    /// 用于隐藏面板
    /// </summary>
    public bool hidden;

    #endregion

    #region public data

    /// <summary>
    /// 包含字体相关数据
    /// </summary>
    private string _data;
    /// <summary>
    /// Besides ApplyColor, assigning here is the only trigger for a rebuild; a null value throws on
    /// value.Length before anything is stored.
    /// </summary>
    public string data
    {
        get
        {
            return _data;
        }
        set
        {
            maxLength = value.Length;
            _data = value;
            UpdateData();
        }
    }

    #endregion

    #region implements:重置

    /// <summary>
    /// Empties the panel completely. Units are unparented first so they leave this transform's
    /// children at once, since Destroy only takes effect at the end of the frame.
    /// </summary>
    public void Reset()
    {
        _data = null;
        maxLength = 0;

        foreach(GameObject unit in dataUnitList)
        {
            unit.transform.SetParent(null);
            Destroy(unit);
        }

        dataUnitList.Clear();
    }

    public enum AlignmentHorizontal
    {
        Left, 
        Center, 
        Right, 
    }

    #endregion

    #region private members

    /// <summary>
    /// 字体显示单元的gameObject
    /// </summary>
    private List<GameObject> dataUnitList = new List<GameObject>();

    /// <summary>
    /// 显示字体的字符串最大长度
    /// </summary>
    private int maxLength;

    #endregion

    #region Unity中的方法

    private void Start()
    {
    }
    
    private void Update()
    {
    }

    #endregion

    #region 通过char查找sprite

    /// <summary>
    /// Linear search over the two parallel arrays. The first matching character wins, so later
    /// duplicates are never used, and a character with no match gives null.
    /// </summary>
    private Sprite GetSprite(char data)
    {
        for(int i = 0; i < spriteCharDataArray.Length; i++)
        {
            if(spriteCharDataArray[i] == data)
            {
                return spriteArray[i];
            }
        }
        return null;
    }

    #endregion

    #region UpdateData

    private void UpdateData()
    {
        // Creates only the missing units, and the pool never shrinks here. With three existing
        // units and a five-character string, two objects are added; after "1234" then "56", four
        // units remain and two of them are hidden.
        while(dataUnitList.Count < maxLength)
        {
            GameObject unit = new GameObject();

            if(parentIsCanvas)
            {
                Image image = unit.AddComponent<Image>();
                // Adding an Image turns the Transform into a RectTransform. The left-middle pivot
                // makes localPosition.x the unit's left edge, which the canvas branch of
                // UpdatePosition relies on.
                unit.GetComponent<RectTransform>().pivot = XVector2Helper.Create(0, 0.5f);
            }
            else
            {
                SpriteRenderer spriteRenderer = unit.AddComponent<SpriteRenderer>();
                spriteRenderer.sortingLayerName = spriteSortingLayer;
                spriteRenderer.sortingOrder = spriteSortingOrder;
            }

            dataUnitList.Add(unit);
            unit.transform.SetParent(transform);
        }

        // Resets every pooled unit to the local origin and unit scale, so y ends at 0 and
        // UpdatePosition only has to set x. Units at index data.Length or beyond are deactivated.
        for(int j = 0; j < dataUnitList.Count; j++)
        {
            if(j < _data.Length && dataUnitList[j].gameObject.activeSelf == false)
            {
                dataUnitList[j].gameObject.SetActive(true);
            }

            dataUnitList[j].transform.localScale = XVector3Helper.Create(1, 1, 1);
            dataUnitList[j].transform.position = Vector2.zero;
            dataUnitList[j].transform.localPosition = Vector2.zero;
            if(j >= _data.Length && dataUnitList[j].gameObject.activeSelf == true)
            {
                dataUnitList[j].gameObject.SetActive(false);
            }
        }

        if(_data == null)
        {
            return;
        }

        for(int j = 0; j < _data.Length; j++)
        {
            if(parentIsCanvas)
            {
                Image image = dataUnitList[j].GetComponent<Image>();
                image.sprite = GetSprite(_data[j]);

                // Each unit is sized from its own sprite through SizePixel, so widths can differ,
                // and UpdatePosition measures each unit separately.
                image.rectTransform.sizeDelta = image.sprite.SizePixel();
                image.color = color;
            }
            else
            {
                SpriteRenderer spriteRenderer = dataUnitList[j].GetComponent<SpriteRenderer>();
                spriteRenderer.sprite = GetSprite(_data[j]);

                spriteRenderer.color = color;
            }
        }

        UpdatePosition();
    }

    #endregion

    #region 帮助方法

    #region public

    /// <summary>
    /// Returns the height of the first unit's sprite, through Size with that unit's transform. It
    /// needs at least one unit, so before data is set or after Reset the list index throws.
    /// </summary>
    public float Height()
    {
        Sprite sprite;
        Transform transform;

        if(parentIsCanvas)
        {
            sprite = dataUnitList[0].GetComponent<Image>().sprite;
            transform = dataUnitList[0].GetComponent<Image>().transform;
        }
        else
        {
            sprite = dataUnitList[0].GetComponent<SpriteRenderer>().sprite;
            transform = dataUnitList[0].GetComponent<SpriteRenderer>().transform;
        }

        return sprite.Size(transform).y;
    }

    #endregion

    #region private
    private float PanelWidth()
    {
        float width = 0;

        if(parentIsCanvas)
        {
            foreach(GameObject unit in dataUnitList)
            {
                width += unit.GetComponent<Image>().sprite.SizeWidthPixel();
            }
        }
        else
        {
            int stringLength = _data.Length;
            for(int j = 0; j < dataUnitList.Count; j++)
            {
                if(j >= stringLength)
                {
                    break;
                }

                width += dataUnitList[j].GetComponent<SpriteRenderer>().sprite.SizeWidth();
            }
        }

        width += (_data.Length - 1) * intervalBetweenSprites.x;
        return width;
    }

    //块的位置
    private void UpdatePosition()
    {
        // spriteWidthInScreen collects the row's total width: each unit's width plus its spacing,
        // including the spacing after the last unit.
        float spriteWidthInScreen = 0;
        float positionX = 0;
        float spacingInScreen = 0;

        float spriteWidth;
        float horizonalSpacing;

        //最后一个数字的宽度
        float lastWidth = 0;

        if(_data == null)
        {
            return;
        }

        int stringLength = _data.Length;
        for(int j = 0; j < dataUnitList.Count; j++)
        {
            if(j >= stringLength)
            {
                break;
            }

            GameObject unit = dataUnitList[j];

            if(parentIsCanvas)
            {
                spriteWidth = unit.GetComponent<Image>().sprite.SizeWidthPixel();
                // On a canvas the interval is a ratio of the sprite's own pixel width; in world
                // space it is an absolute distance.
                horizonalSpacing = intervalBetweenSprites.x * spriteWidth;
            }
            else
            {
                spriteWidth = unit.GetComponent<SpriteRenderer>().sprite.SizeWidth();
                horizonalSpacing = intervalBetweenSprites.x;
            }

            spacingInScreen += spriteWidth;
            spacingInScreen += horizonalSpacing;

            spriteWidthInScreen += spriteWidth;
            spriteWidthInScreen += horizonalSpacing;

        }

        // Left starts at the panel's origin, Center shifts left by half the total and Right by all
        // of it. Canvas example: widths 20 and 30 with interval 0.1 give 20+2+30+3=55, so Center
        // starts at -27.5.
        switch(alignmentHorizontal)
        {
            case AlignmentHorizontal.Left:
                positionX = 0;
                break;
            case AlignmentHorizontal.Center:
                positionX = -spriteWidthInScreen / 2;
                break;
            case AlignmentHorizontal.Right:
                positionX = -spriteWidthInScreen;
                break;
        }

        foreach(GameObject unit in dataUnitList)
        {
            if(parentIsCanvas)
            {
                unit.transform.localPosition = XVector2Helper.Create(positionX, unit.transform.localPosition.y);

                spriteWidth = unit.GetComponent<Image>().sprite.SizeWidthPixel();
                horizonalSpacing = intervalBetweenSprites.x * spriteWidth;
                // Advances to the next left edge: in the example above the second unit lands at
                // -27.5+20+2=-5.5.
                positionX += spriteWidth + horizonalSpacing;
            }
            else
            {
                spriteWidth = unit.GetComponent<SpriteRenderer>().sprite.SizeWidth();
                // Places the unit's centre half the previous width plus half this width past
                // positionX, which holds the previous centre plus spacing. Example with widths 1
                // and 2, spacing 0 and Left alignment: centres fall at 0.5 and 2, so
                // centre-pivoted sprites have left edges at 0 and 1.
                unit.transform.localPosition = XVector2Helper.Create(positionX + (lastWidth / 2) + (spriteWidth / 2), unit.transform.localPosition.y);
                horizonalSpacing = intervalBetweenSprites.x;
                positionX += (lastWidth / 2) + (spriteWidth / 2) + horizonalSpacing;
                lastWidth = spriteWidth;
            }
        }
    }

    #endregion

    #endregion

    #region 提供给交互类别调用

    public void ApplyColor(Color newColor)
    {
        // Stores the colour and reruns UpdateData, which reapplies it to each character unit and
        // repeats the layout.
        color = newColor;
        UpdateData();
    }
    #endregion
    #region show hide
    public void Show()
    {
        // Switches the panel's own object, so units keep their own state and a panel hidden
        // before its data is set stays hidden.
        gameObject.SetActive(true);

        hidden = false;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        hidden = true;
    }
    #endregion
}
