/*
 * Draws a non-negative integer as a row of digit sprites. Each child unit is instantiated from a
 * prefab and shows one digit. Setting number rebuilds the units when the digit count changes, then
 * picks a sprite for each digit and lays the row out by alignment. Unit 1 holds the ones digit,
 * and higher unit numbers hold higher digits. spriteArray must hold the sprites for 0 to 9 in
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlUINumberPanel : MonoBehaviour
{
    public GameObject numberPanelUnitPrefab;
    public Sprite[] spriteArray;

    public enum AlignmentHorizontal
    { 
        Left,
        Center,
        Right,
    }

    public AlignmentHorizontal alignmentHorizontal;

    private int _maxLength;
    /// <summary>
    /// The first assignment to number always rebuilds the units because the list starts empty.
    /// </summary>
    private int _number = 1234;
    private List<Transform> numberPanelUnitList= new List<Transform>();

    public int number
    {
        get { return _number; }
        set 
        {
            // Units are rebuilt only when the digit count changes, so 99 to 100 rebuilds (2 to 3
            // units) but 12 to 34 reuses them; the first number always builds them.
            if (_number.Length() != value.Length() || numberPanelUnitList.Count == 0)
                maxLength = value.Length();
            _number = value; 
            UpdateNumber();
        }
    }

    public int maxLength
    {
        get { return _maxLength; }
        // Setting this destroys all units and builds fresh ones, but it does not redraw. The
        // number setter redraws afterwards.
        set 
        {
            _maxLength = value;
            UpdateMaxDigitLength();
        }
    }


	// Use this for initialization
    void Awake()
    {
	
	}

    // Use this for initialization
    void Start()
    {
	    // Start overwrites whatever alignment was chosen in the inspector with Left.
	    alignmentHorizontal = AlignmentHorizontal.Left;
	}
	
	// Update is called once per frame
	void Update ()
    {

	}

    /// <summary>
    /// Swaps the whole digit set, for example a different font or colour, and redraws the current
    /// number with it.
    /// </summary>
    public void UpdateSpriteTypeMultiple(Sprite[] spriteArray)
    {
        this.spriteArray = spriteArray;
        UpdateNumber();
    }

    public void UpdateNumber()
    {
        // With fewer than ten sprites some digits would have no sprite, so the method does
        // nothing.
        if(spriteArray == null || spriteArray.Length < 10)
            return;

        int _remaining      = number;
        int _digitIndex     = _remaining.Length();
        // For example, 1234 has 4 digits, so the multiplier starts at 1000. The digits come out as
        // 1 (unit 4), 2 (unit 3), 3 (unit 2) and 4 (unit 1).
        int _multiplier     = (int)(System.Math.Pow(10, _digitIndex - 1));

        while(_digitIndex > 0)
        {
            SpriteRenderer _spriteRenderer  = NumberPanelUnit(_digitIndex);
            int _numberAtDigitIndex         = _remaining / _multiplier;

            _spriteRenderer.sprite = spriteArray[_numberAtDigitIndex];
            _remaining -= _numberAtDigitIndex * _multiplier;
            _multiplier /= 10;

            _digitIndex--;
        }

        UpdatePosition();
    }

    private void UpdatePosition()
    { 
        // Each case walks from the leading digit down to unit 1. It advances x by each sprite's
        // half-width and only differs in the starting x.
        switch(alignmentHorizontal)
        { 
            case AlignmentHorizontal.Left:
                // Left starts at unit 1's half-width. Center starts at minus two half-widths and
                // Right at minus four.
                float _x                    = NumberPanelUnit(1).bounds.extents.x;
                for (int _i = numberPanelUnitList.Count; _i > 0; _i--)
                {
                    SpriteRenderer _spriteRenderer  = NumberPanelUnit(_i);
                    // GetComponentInParent checks the renderer's own object first, so this moves
                    // the renderer's Transform.
                    _spriteRenderer.GetComponentInParent<Transform>().localPosition = Vector3.zero.MoveX(_x);
                    _x += _spriteRenderer.sprite.bounds.extents.x;
                }
                break;

            case AlignmentHorizontal.Center:
                _x = -NumberPanelUnit(1).bounds.extents.x * 2.0f;
                for (int _i = numberPanelUnitList.Count; _i > 0; _i--)
                {
                    SpriteRenderer _spriteRenderer = NumberPanelUnit(_i);
                    _spriteRenderer.GetComponentInParent<Transform>().localPosition = Vector3.zero.MoveX(_x);
                    _x += _spriteRenderer.sprite.bounds.extents.x;
                }
                break;

            case AlignmentHorizontal.Right:
                _x = -NumberPanelUnit(1).bounds.extents.x * 4.0f;
                for (int _i = numberPanelUnitList.Count; _i > 0; _i--)
                {
                    SpriteRenderer _spriteRenderer = NumberPanelUnit(_i);
                    _spriteRenderer.GetComponentInParent<Transform>().localPosition = Vector3.zero.MoveX(_x);
                    _x += _spriteRenderer.sprite.bounds.extents.x;
                }
                break;
        }       
    }

    private void UpdateMaxDigitLength()
    {
        foreach (Transform _unit in numberPanelUnitList)
        { 
            DestroyObject(_unit.gameObject);
        }

        numberPanelUnitList.Clear();

        for (int _i = 0; _i < maxLength; _i++)
        {
            GameObject _unit = (GameObject)Instantiate(numberPanelUnitPrefab, transform.position, Quaternion.identity);
            numberPanelUnitList.Add(_unit.transform);
            _unit.transform.parent = transform;
        }
    }

    /// <summary>
    /// Digit numbering starts at 1 for the ones place, so it maps to list index digit - 1.
    /// </summary>
    private SpriteRenderer NumberPanelUnit(int digit)
    {
        return numberPanelUnitList[digit - 1].GetComponentInChildren<SpriteRenderer>();
    }
}
