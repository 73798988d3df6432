/*
 * Builds a slider from a filled UI Image. The foreground's fillAmount is the value, and a
 * background image, a label and a masking image are attached. Awake finds each part, either from
 * the inspector field or from a child with a fixed name, and caches its components. The properties
 * then forward to those components, so they must not be used before Awake has run. Setting Value
 * raises onValueChanged with the new fill only when the stored fill actually changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class ImageSlider : MonoBehaviour
{

    /// <summary>
    /// The concrete subclass lets the float event be serialized and wired up in the inspector.
    /// </summary>
    [Serializable]
    public class ImageSliderEvent : UnityEvent<float> { }

    public  GameObject          m_foreGround;
    private Image               m_slider;

    private float               m_OldValue;

    public  GameObject          m_backGround;
    private Image               m_backGroundImage;

    public  GameObject          m_textObject;
    private Text                m_text;

    [SerializeField]
    private ImageSliderEvent    m_onValueChanged;

    public  GameObject          m_maskImageObject;
    private Image               m_maskImage;
    private Mask                m_maskComponent;

    private Transform           m_transForm;

    void Awake()
    {
        m_transForm = GetComponent<Transform>();

        // Inspector assignments take priority. Otherwise a direct child with this exact name must
        // exist, or the lookup fails.
        if (m_foreGround == null)
            m_foreGround = m_transForm.FindChild("Foreground").gameObject;
        m_slider = m_foreGround.GetComponent<Image>();
        // Seeding the old value from the initial fill means setting that same value first fires no
        // event.
        m_OldValue = m_slider.fillAmount;

        if (m_backGround == null)
            m_backGround = m_transForm.FindChild("Background").gameObject;
        m_backGroundImage = m_backGround.GetComponent<Image>();

        if (m_textObject == null)
            m_textObject = m_transForm.FindChild("Text").gameObject;
        m_text = m_textObject.GetComponent<Text>();

        if (m_maskImageObject == null)
            m_maskImageObject = m_transForm.FindChild("MaskImage").gameObject;
        m_maskImage = m_maskImageObject.GetComponent<Image>();
        m_maskComponent = m_maskImageObject.GetComponent<Mask>();
    }

    public Image Slider
    {
        get { return m_slider; }
    }

    #region ImageSlider COMPONENT PROPERTIES
    public float Value
    {
        get { return m_slider.fillAmount; }
        set
        {
            m_slider.fillAmount = value;
            // The comparison uses the fill after Image clamps it to 0..1. For example, setting 1.5
            // when the fill is already 1 stores 1 and raises nothing.
            if (m_slider.fillAmount != m_OldValue)
            {
                m_onValueChanged.Invoke(m_slider.fillAmount);
                m_OldValue = m_slider.fillAmount;
            }
        }
    }

    public Image.FillMethod SliderDirection
    {
        get { return m_slider.fillMethod; }
        set { m_slider.fillMethod = value; }
    }

    public Sprite ForeGroundImage
    {
        get { return m_slider.sprite; }
        set { m_slider.sprite = value; }
    }

    public Color ForeGroundColor
    {
        get { return m_slider.color; }
        set { m_slider.color = value; }
    }

    public Sprite BackGroundImage
    {
        get { return m_backGroundImage.sprite; }
        set { m_backGroundImage.sprite = value; }
    }

    public Color BackGroundColor
    {
        get { return m_backGroundImage.color; }
        set { m_backGroundImage.color = value; }
    }

    public Text Label
    {
        get { return m_text; }
    }

    public string Text
    {
        get { return m_text.text; }
        set { m_text.text = value; }
    }

    public Color TextColor
    {
        get { return m_text.color; }
        set { m_text.color = value; }
    }

    /// <summary>
    /// This toggles the whole text GameObject rather than just the Text component.
    /// </summary>
    public bool EnableText
    {
        get { return m_textObject.activeSelf; }
        set { m_textObject.SetActive(value); }
    }

    public Font TextFont
    {
        get { return m_text.font; }
        set { m_text.font = value; }
    }


    public int FontSize
    {
        get { return m_text.fontSize; }
        set { m_text.fontSize = value; }
    }

    public FontStyle TextStyle
    {
        get { return m_text.fontStyle; }
        set { m_text.fontStyle = value; }
    }

    public ImageSliderEvent onValueChanged
    {
        get { return m_onValueChanged; }
        set { m_onValueChanged = value; }
    }

    public Sprite MaskImage
    {
        get { return m_maskImage.sprite; }
        set { m_maskImage.sprite = value; }
    }

    public bool EnableMask
    {
        get { return m_maskComponent.enabled; }
        set 
        {
            // The Mask component and the mask Image are switched together, so turning masking off
            // also hides the mask graphic.
            m_maskComponent.enabled = value;
            m_maskImage.enabled = value;
        }
    }
    #endregion
}
