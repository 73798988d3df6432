/*
 * Wraps a UI Slider on the same GameObject as a configurable slide bar. Value, range, direction
 * and the change event forward to that Slider, while sprite, colour, label and mask properties
 * forward to Image, Text and Mask components on its parts. Awake calls InitProperty, which caches
 * the Slider and resolves each part from its inspector field or, when that is empty, from a direct
 * child with a fixed name. Every property reads these cached fields, so none of them works before
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;
 
/// <summary>
/// 控件名称 : BlSlideBar。
/// 功能描述 : 滚动条。
/// 使用说明 ： 1、新建一个UI Slider。
///             2、分别将Foreground、BackGround、Text、MaskImage节点拖到相应变量中。
///             3、把SlideBar组件挂到新建的Slider上。
///             4、此时会有变量没有被清空，请手工清空。
/// 修改记录 ： 2016年9月9日 支持设置滚动条方向。
/// </summary>
public class BlSlideBar : MonoBehaviour
{
    /// <summary>
    /// 祖宗。
    /// </summary>
	private Slider m_slider;
	/// <summary>
    /// 前景节点。
    /// </summary>
    public GameObject m_foreGround;
    /// <summary>
    /// 前台图。
    /// </summary>
	private Image m_foreGroundImage;
	/// <summary>
    /// 背景节点。
    /// </summary>
	public GameObject m_backGround;
	/// <summary>
    /// 背景图。
    /// </summary>
	private Image m_backGroundImage;
	/// <summary>
    /// 文字节点。
    /// </summary>
	public GameObject m_textObject;
	/// <summary>
    /// 文字组件。
    /// </summary>
	private Text m_text;
	/// <summary>
    /// 遮罩节点。
    /// </summary>
	public GameObject m_maskImageObject;
	/// <summary>
    /// 遮罩图。
    /// </summary>
	private Image m_maskImage;
	/// <summary>
    /// 遮罩组件。
    /// </summary>
	private Mask m_maskComponent;
	/// <summary>
    /// 变换。
    /// </summary>
	private Transform m_transForm;

	/// <summary>SlieBar祖宗节点。</summary>
	public Slider SliderBar { get { return m_slider; } }
	/// <summary>最小值。</summary>
	public float MinValue { get { return m_slider.minValue; } set { m_slider.minValue = value; } }
	/// <summary>最大值。</summary>
	public float MaxValue { get { return m_slider.maxValue; } set { m_slider.maxValue = value; } }
	/// <summary>值。</summary>
	public float Value { get { return m_slider.value; } set { m_slider.value = value; } }
	/// <summary>方向。</summary>
    public Slider.Direction SliderDirection { get { return m_slider.direction; } set { m_slider.direction = value; } }
	/// <summary>值改变事件。</summary>
	public Slider.SliderEvent onValueChange {get { return m_slider.onValueChanged;} set { m_slider.onValueChanged = value;} }
	/// <summary>前景图。</summary>
	public Sprite ForeGroundImage { get {return m_foreGroundImage.sprite;} set {m_foreGroundImage.sprite = value;} }
	/// <summary>前景颜色。</summary>
	public Color ForeGroundColor { get {return m_foreGroundImage.color;} set {m_foreGroundImage.color = value;} }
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
	
    /// <summary>
    /// 初始化。
    /// </summary>
	private void Awake()
    {
		// Awake runs before this object's Start, so other code can use the properties from Start
		// onward; a call made from another object's Awake may find the fields still null.
		InitProperty();
    }
	/// <summary>
    /// 初始化属性。
    /// </summary>
	private void InitProperty()
	{
		m_transForm = GetComponent<Transform>();
		// The Slider must be on this same GameObject; without one m_slider stays null and
		// MinValue, MaxValue, Value, SliderDirection and onValueChange throw when used. Assigning
		// onValueChange swaps the Slider's event object, so listeners added to the old one stop
		// firing.
		m_slider = GetComponent<Slider>();

		// 创建前景
		if( m_foreGround == null)
		{
			// Used only when the field is empty: a reference set in the inspector wins, otherwise
			// the direct child named Foreground is taken, and a missing child makes .gameObject
			// throw.
			m_foreGround = m_transForm.FindChild("Foreground").gameObject;
		}
		// The Image must sit on the chosen object itself; GetComponent does not search its
		// children, and a missing Image leaves the field null.
		m_foreGroundImage = m_foreGround.GetComponent<Image>();
		
		// 创建背景
		if( m_backGround == null)
		{
			m_backGround = m_transForm.FindChild("Background").gameObject;
		}
		// The background sprite and colour go to this Image only; changing the Slider's value
		// never touches it.
		m_backGroundImage = m_backGround.GetComponent<Image>();
		
		// 创建文本
		if( m_textObject == null)
		{
			m_textObject = m_transForm.FindChild("Text").gameObject;
		}
		// EnableText switches m_textObject as a whole, while the other text properties act on this
		// Text component.
		m_text = m_textObject.GetComponent<Text>();
		
		//创建遮照
		if(m_maskImageObject == null)
		{
			m_maskImageObject = m_transForm.FindChild("MaskImage").gameObject;
		}
		// The mask object needs both an Image and a Mask, since EnableMask writes enabled on both.
		m_maskImage = m_maskImageObject.GetComponent<Image>();
		m_maskComponent = m_maskImageObject.GetComponent<Mask>();
	}
}
