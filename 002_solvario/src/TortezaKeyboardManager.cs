/*
 * Collects one line of text. On Android and iOS, Open shows the native touch screen keyboard and
 * Update polls it. On other platforms Open shows a canvas with an InputField whose end-edit event
 * calls EndEditEvent. m_key_flow is 0 when idle, 1 while open, 2 when done (text copied next
 * frame) and 3 when canceled. IsOpen stays true until the state returns to 0, and after that
 * InputText and IsCancel hold the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class TortezaKeyboardManager : MonoBehaviour
{
	private TouchScreenKeyboardType m_keyboard_type;

	public TouchScreenKeyboard m_keyboard;
	public InputField m_input_field;
	public GameObject  m_canvas;
	public GameObject m_hit_stopper;

	private string m_input_str = string.Empty;
	private string m_init_str = string.Empty;

	private bool m_not_mobile;
	private bool m_cancel_flg;

	private int m_key_flow;

	void Start()
	{
		if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer)) {
			m_not_mobile = false;
		}
		else {
			m_not_mobile = true;
		}
		m_key_flow = 0;
		m_cancel_flg = false;
		m_canvas.SetActive(false);
		if (m_hit_stopper != null) {
			m_hit_stopper.SetActive(false);
		}
	}

	public void Open()
	{
		if (m_not_mobile) {
			m_canvas.SetActive (true);
			if (m_hit_stopper != null) {
				m_hit_stopper.SetActive (true);
			}
		}
		else {
			// InitText is the text the keyboard opens with.
			m_keyboard = TouchScreenKeyboard.Open(m_init_str, m_keyboard_type);
		}
		m_cancel_flg = false;
		m_key_flow = 1;
	}

	public void Update()
	{
		if (m_key_flow == 1) {
			if (m_not_mobile) {
				//EndEditEventイベントによって変更
			}
			else {
				// If done and wasCanceled are both true in the same frame, the later check wins
				// and the input counts as canceled.
				if (m_keyboard.done == true) {
					m_key_flow = 2;
				}
				if (m_keyboard.wasCanceled == true) {
					m_key_flow = 3;
				}
			}
		}
		else if (m_key_flow == 2) {
			if (m_not_mobile) {
				//EndEditEventイベントによって変更
			}
			else {
				m_input_str = m_keyboard.text;
			}
			m_key_flow = 0;
		}
		else if (m_key_flow == 3) {
			if (m_not_mobile) {
				//EndEditEventイベントによって変更
			}
			// A cancel leaves m_input_str unchanged from the previous input.
			m_cancel_flg = true;
			m_key_flow = 0;
		}
	}

	public bool IsOpen()
	{
		bool ret = false;
		if (m_key_flow != 0) {
			ret = true;
		}
		return ret;
	}

	public bool IsCancel()
	{
		return m_cancel_flg;
	}

	/// <summary>
	/// The desktop path ends here with the state set to 0 and the cancel flag left false.
	/// </summary>
	public void EndEditEvent(string str)
	{
		Debug.Log ("str:" + str);
		m_input_str = str;
		m_key_flow = 0;
		m_canvas.SetActive(false);
		if (m_hit_stopper != null) {
			m_hit_stopper.SetActive(false);
		}
	}

	public string InputText
	{
		get{ return m_input_str;}
		// The setter discards its value. The text only comes from the keyboard or from
		// EndEditEvent.
		set{ }
	}

	public string InitText
	{
		get{ return m_init_str;}
		set{ m_init_str = value;}
	}

	public TouchScreenKeyboardType KeyboardType
	{
		get{ return m_keyboard_type;}
		set{ m_keyboard_type = value;}
	}
}
