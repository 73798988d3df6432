/*
 * Draws a non-negative integer as a row of digit sprites that are evenly spaced and left aligned
 * or centred. Units are instantiated from a prefab only as the digit count grows and are never
 * destroyed. Units beyond the current number's length are hidden. Each update resets the units,
 * shows and assigns one sprite per digit with unit 1 as the ones place, then positions the row.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlUINumberPanelNew : MonoBehaviour
{
    public GameObject numberPanelUnitPrefab;
    public Sprite[] spriteNumberArray;
    /// <summary>
    /// This is the extra gap as a fraction of a sprite's half-width. With 0.1 and a half-width of
    /// 0.5, the spacing is 0.55.
    /// </summary>
    public float relativeScaleBetweenSprites = 0.1f;

    public enum AlignmentHorizontal
    { 
        Left,
        Center,
    }

    public AlignmentHorizontal alignmentHorizontal;

    private int _maxLength;
    private int _number = 1234;
    private List<Transform> numberPanelUnitList = new List<Transform>();

    public int number
    {
        get { return _number; }
        set 
        {
            // This tracks the current digit count. UpdateNumber only grows the unit list to reach
            // it.
            maxLength = value.Length();
            _number = value; 
            UpdateNumber();
        }
    }

    public int maxLength
    {
        get { return _maxLength; }
        set 
        {
            _maxLength = value;
        }
    }

    // Use this for initialization
    void Start()
    {
	}

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Gives callers the size of the 0 sprite for layout.
    /// </summary>
    public Bounds SpriteBounds()
    { 
        return spriteNumberArray[0].bounds; 
    }

    private void UpdateNumber()
    {
        while (numberPanelUnitList.Count < maxLength)
        {
            GameObject _unit = (GameObject)Instantiate(numberPanelUnitPrefab, transform.position, Quaternion.identity);
            numberPanelUnitList.Add(_unit.transform);
            _unit.transform.parent = transform;
        }

        // First every unit is hidden and its scale reset, so units left from a longer number stay
        // invisible.
        for (int _i = 0; _i < numberPanelUnitList.Count; _i++)
        {
            numberPanelUnitList[_i].transform.localScale = XVector3Helper.Create(1, 1, 1);
            SpriteRenderer _spriteRenderer = NumberPanelUnit(_i + 1);
            _spriteRenderer.enabled = false;
        }

        int _remaining      = number;
        int _digitIndex     = _remaining.Length();
        int _multiplier     = (int)(System.Math.Pow(10, _digitIndex - 1));

        while (_digitIndex > 0)
        {
            SpriteRenderer _spriteRenderer      = NumberPanelUnit(_digitIndex);
            _spriteRenderer.enabled             = true;
            
            int _numberAtDigitIndex             = _remaining / _multiplier;
            _spriteRenderer.sprite              = spriteNumberArray[_numberAtDigitIndex];
            _remaining                          -= _numberAtDigitIndex * _multiplier;
            _multiplier                         /= 10;

            _digitIndex--;
        }

        UpdatePosition();
    }

    private void UpdatePosition()
    {
        // ★, 0~9 sprite의 X, Y 크기는 다르다는 점을 유의.
         float _deltaX = (1 + relativeScaleBetweenSprites) * NumberPanelUnit(1).sprite.bounds.extents.x;
        float _x = 0;

        switch (alignmentHorizontal)
        {
            case AlignmentHorizontal.Left:
                _x = 0;
                // The hidden units occupy the leftmost slots, so the start moves left by their
                // count. For example, with 5 units and 3 digits at step 1, x starts at -2, so the
                // leading digit lands at 0 and the ones digit at 2.
                _x -= _deltaX * (numberPanelUnitList.Count - number.Length());
                break;

            case AlignmentHorizontal.Center:
                // Using the same example, x starts at -2 - (3 - 1) / 2 = -3. The visible digits
                // land at -1, 0 and 1, centred on the panel.
                _x = - _deltaX * (numberPanelUnitList.Count - number.Length()) - _deltaX * (number.Length() - 1) / 2.0f;
                break;
        }


        for (int _i = numberPanelUnitList.Count; _i > 0; _i--)
        {
            SpriteRenderer _spriteRenderer = NumberPanelUnit(_i);
            _spriteRenderer.GetComponentInParent<Transform>().localPosition = Vector3.zero.MoveX(_x);
            _x += _deltaX;
        }
    }

    private SpriteRenderer NumberPanelUnit(int digit)
    {
        return numberPanelUnitList[digit - 1].GetComponentInChildren<SpriteRenderer>();
    }
}
