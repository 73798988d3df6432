/*
 * Drives a fill-style progress bar whose value is the fillAmount of a foreground Image, with a
 * background Image, a Text label and a Mask exposed as properties. Awake resolves each part from
 * its inspector field, or else from a child with a fixed name, and caches that part's component.
 * Every property forwards to these cached components, so none may be used before Awake has run.
 * Setting Value fires onValueChanged only when the stored fill really changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
 
/// <summary>
/// 控件名称 : BlImageSlider。
/// 功能描述 : 图片滚动条组件。
/// 使用说明 ： 挂到GameObject上，并将Background，Foreground，Text，MaskImage
///              分别拖到对应的变量中，然后就可以在其它地方通过GetComponent获取到该控件的引用。
/// </summary>
public class BlImageSlider : MonoBehaviour
{
    /// <summary>
    /// Concrete subclass so that a float UnityEvent can be serialized and wired up in the
    /// inspector; a field typed as the generic UnityEvent&lt;float&gt; would not be.
    /// </summary>
    [System.Serializable]  
    public class ImageSliderEvent : UnityEvent<float>  
    {}  
  
    // Sprite for the slider
    public GameObject m_foreGround;

	private Image m_slider;
    /// <summary>
    /// Last fill amount reported to listeners. Awake seeds it from the starting fill, so an
    /// unchanged first assignment raises no event.
    /// </summary>
    private float m_OldValue;

	public GameObject m_backGround;
	private Image m_backGroundImage;

	public GameObject m_textObject;
	private Text m_text;

	public GameObject m_maskImageObject;
	private Image m_maskImage;
	private Mask m_maskComponent;

	[SerializeField]
	private ImageSliderEvent m_onValueChanged;

	private Transform m_transForm;

	/// <summary>ImageSlider 的属性 。</summary>
	public Image Slider { get { return m_slider; } }
	/// <summary>值。</summary>
	public float Value
    {  
        set {  
            m_slider.fillAmount = value;  
            // Compares the value read back from the Image, not the argument. Image clamps
            // fillAmount to 0–1, so with the fill at 1, setting 1.5 stores 1, matches m_OldValue
            // and raises no event.
            if(m_slider.fillAmount != m_OldValue)  
            {  
                m_onValueChanged.Invoke(m_slider.fillAmount);  

                m_OldValue = m_slider.fillAmount;  
            }  
        }  
        get
        {   
            return m_slider.fillAmount;  
        }  
    }  
    /// <summary>方向。</summary>
	public Image.FillMethod SliderDirection { get { return m_slider.fillMethod; } set { m_slider.fillMethod = value; } }

    /// <summary>前景图。</summary>
	public Sprite ForeGroundImage { get { return m_slider.sprite; } set { m_slider.sprite = value; } }
	/// <summary>前景颜色。</summary>
	public Color ForeGroundColor { get { return m_slider.color; } set { m_slider.color = value; } }
	/// <summary>背景图。</summary>
	public Sprite BackGroundImage { get { return m_backGroundImage.sprite; } set { m_backGroundImage.sprite = value;} }
	/// <summary>背景颜色。</summary>
	public Color BackGroundColor { get { return m_backGroundImage.color; } set { m_backGroundImage.color = value; } }
	/// <summary>值标题。</summary>
	public Text Label { get { return m_text; }}
	/// <summary>值。</summary>
	public string Text { get { return m_text.text; } set { m_text.text = value; } }
	/// <summary>值颜色。</summary>
	public Color TextColor { get { return m_text.color; } set { m_text.color = value; } }
	/// <summary>值文本。</summary>
	public bool EnableText { get { return m_textObject.activeSelf; } set { m_textObject.SetActive(value); } }
	/// <summary>字体。</summary>
	public Font TextFont { get { return m_text.font; } set { m_text.font = value; } }
	/// <summary>字大小。</summary>
	public int FontSize { get { return m_text.fontSize; } set { m_text.fontSize = value; } }
	/// <summary>字体风格。</summary>
	public FontStyle TextStyle { get { return m_text.fontStyle; } set { m_text.fontStyle = value; } }
	/// <summary>遮照图。</summary>
	public Sprite MaskImage { get { return m_maskImage.sprite; } set { m_maskImage.sprite = value; } }
    /// <summary>遮罩开关。</summary>
	public bool EnableMask { get { return m_maskComponent.enabled; } set { m_maskComponent.enabled = value; m_maskImage.enabled = value; } }
    /// <summary>值改变事件。</summary>
    public ImageSliderEvent onValueChanged { get { return m_onValueChanged; } set { m_onValueChanged = value; } }

	/// <summary>初始化。</summary>
	private void Awake()
    {
		m_transForm = GetComponent<Transform>();

		// 创建前景
		if( m_foreGround == null)
		{
			// FindChild looks for a direct child with this name and returns null when none
			// matches; the .gameObject access then throws, and Awake stops before the remaining
			// parts are cached.
			m_foreGround = m_transForm.FindChild("Foreground").gameObject;
		}
		m_slider = m_foreGround.GetComponent<Image>();
        m_OldValue = m_slider.fillAmount;

		// 创建背景
		if( m_backGround == null)
		{
			m_backGround = m_transForm.FindChild("Background").gameObject;
		}
		m_backGroundImage = m_backGround.GetComponent<Image>();

		// 创建文本
		if( m_textObject == null)
		{
			m_textObject = m_transForm.FindChild("Text").gameObject;
		}
		m_text = m_textObject.GetComponent<Text>();

        //创建遮照
		if(m_maskImageObject == null)
		{
			m_maskImageObject = m_transForm.FindChild("MaskImage").gameObject;
		}
		m_maskImage = m_maskImageObject.GetComponent<Image>();
		// Both the Mask and the Image on the mask object are cached because EnableMask switches
		// them together; disabling only the Mask would leave that image drawn.
		m_maskComponent = m_maskImageObject.GetComponent<Mask>();
    }
}
