/*
 * Drives the rhythm game's on-screen pad. Setup applies the saved settings to the toggles, mirrors
 * the note lane for the scroll direction, shows the chosen number of colour buttons, and applies
 * the GUI pattern and the portrait layout. Button handlers pass presses, releases and setting
 * changes to the rhythm game controller. Patterns 0 to 2 belong to landscape and 3 to 4 to
 * portrait, and SetColorCount ties the button state controller to the stored pattern.
 */
using UnityEngine;
using prironor.ui;
using prironor.ae;
using solvario.rhythm;
namespace solvario.gui {
public class CsyGUIRhythmGame : CsyGUIGameBase {
	protected static CsyGUIRhythmGame m_instance;
	public enum eDisplayPattern {
		A,
		B,
		C,
		NUM
	}
	protected const int PORTRAIT_PAD_WIDTH = 300;
	/// <summary>
	/// Scale for the pad in portrait; at 1.0 the portrait padding and offset both work out to zero.
	/// </summary>
	protected float PORTRAIT_PAD_DISPRATE = 1.0f;
	
	[SerializeField]
	protected CsyRhythmGameController m_rhythmGameController;
	[SerializeField]
	protected Transform m_spriteLane;
	[SerializeField]
	protected Transform m_rootNote;
	[SerializeField]
	protected Transform m_rootColor;
	[SerializeField]
	protected Transform m_rootEffect;

	[SerializeField]
	protected BelvevexUIStateController m_uiStateColorButton;
	[SerializeField]
	protected BelvevexUIButtonAdvanced[] m_buttonColor;

	[SerializeField]
	protected BelvevexAEController[] m_buttonColorAE;

	//Gameboard/Dpad/
	[SerializeField]
	protected Transform m_guiPadSpriteRoot;

	//Gameboard/PlayToggle/
	[SerializeField]
	protected BelvevexUIToggleButton m_toggleDirection;

	//Gameboard/ColorCountButton/
	[SerializeField]
	protected BelvevexUIButtonAdvanced m_buttonColorCount;
	[SerializeField]
	protected BelvevexUIText m_textColorCount;

	//Gameboard/PlayGUIToggle
	[SerializeField]
	protected BelvevexUIText m_textGUIPattern;


	[SerializeField]
	protected BelvevexAEController[] m_aeMainPattern;
	[SerializeField]
	protected BelvevexAEController[] m_aeBgPattern;
	[SerializeField]
	protected BelvevexAEStateController m_patternController;

	public override void Init() {
		base.Init();
		if(m_patternController != null) {
			m_patternController.Init();
		} else {
			Debug.Log("No Pattern Controller");
		}
	}
	
	public override BelvevexUIButtonAdvanced GetButtonColor(int idx) {
		return m_buttonColor[idx];
	}

	public override void Setup(CsyLivePlayerData liveData, CsyGameSettings gameSettings) {
		base.Setup(liveData, gameSettings);
		SetColorNote(gameSettings.ColorNote);
		SetToggleDirection(gameSettings.NoteDirection);
		Vector3 v = Vector3.zero;
		Vector3 s = Vector3.one;
		// LEFT puts the note, colour and effect roots at negative X; the other direction mirrors the
		// lane and moves them to positive X. Abs keeps the result the same no matter how often it
		// is applied.
		if(gameSettings.NoteDirection == CsyGameSettings.eNoteDirection.LEFT) {
			m_spriteLane.localScale = Vector3.one;
			v = m_rootNote.transform.localPosition;
			float x = -Mathf.Abs(v.x);
			m_rootNote.transform.localPosition = new Vector3(x, v.y, v.z);
			v = m_rootColor.transform.localPosition;
			m_rootColor.transform.localPosition = new Vector3(x, v.y, v.z);
			v = m_rootEffect.transform.localPosition;
			m_rootEffect.transform.localPosition = new Vector3(x, v.y, v.z);


		} else {
			m_spriteLane.localScale = new Vector3(-1,1,1);
			v = m_rootNote.transform.localPosition;
			float x = Mathf.Abs(v.x);
			m_rootNote.transform.localPosition = new Vector3(x, v.y, v.z);
			v = m_rootColor.transform.localPosition;
			m_rootColor.transform.localPosition = new Vector3(x, v.y, v.z);
			v = m_rootEffect.transform.localPosition;
			m_rootEffect.transform.localPosition = new Vector3(x, v.y, v.z);
		}
		SetColorCount(gameSettings.ColorCount);
		SetButtonOffsets(gameSettings.ButtonOffsets, gameSettings);
		//ボタンのライン配色を設定する。
		SetGUIPattern(gameSettings.GUIPattern);
		if(!gameSettings.IsLandscape) {
			//ボタンとかの位置を内側にしてPadのスプライトをやや小さめにする
			float padding = PORTRAIT_PAD_WIDTH * (1f-PORTRAIT_PAD_DISPRATE)/2;
			float direction = 1;
			if(gameSettings.GUIPattern == 4) direction = -1;
			float offsetX = padding * direction;
			v = m_guiPadSpriteRoot.localPosition;
			v.x = v.x + offsetX;
			m_guiPadSpriteRoot.localPosition = v;
			s = m_guiPadSpriteRoot.localScale;
			s.x = PORTRAIT_PAD_DISPRATE;
			s.y = PORTRAIT_PAD_DISPRATE;
			m_guiPadSpriteRoot.localScale = s;
			// The touch-start effect gets the same shift and scale, so it stays aligned with the
			// pad.
			v = m_aeTouchStart.transform.localPosition;
			v.x = v.x + offsetX;
			m_aeTouchStart.transform.localPosition = v;
			s = m_aeTouchStart.transform.localScale;
			s.x = PORTRAIT_PAD_DISPRATE;
			s.y = PORTRAIT_PAD_DISPRATE;
			m_aeTouchStart.transform.localScale = s;
		}
	}
	
	public void SetColorNote(bool colorNote) {
		if(colorNote) {
			m_toggleColor.SetToggleState(eUIToggleState.ON);
		} else {
			m_toggleColor.SetToggleState(eUIToggleState.OFF);
		}
	}
	public void SetToggleDirection(CsyGameSettings.eNoteDirection direction) {
		if(direction == CsyGameSettings.eNoteDirection.LEFT) {
			m_toggleDirection.SetToggleState(eUIToggleState.ON);
		} else {
			m_toggleDirection.SetToggleState(eUIToggleState.OFF);
		}
	}
	public void SetColorCount(int colorCount) {
		m_textColorCount.Text = "Colors " + colorCount;
		// Six buttons are assumed. The first colorCount are shown and enabled and the rest are
		// hidden and disabled, so a count of 2 leaves indexes 2 to 5 off.
		for(int i = 0; i < 6; i++) {
			if(i < colorCount) {
				m_buttonColor[i].SetVisible(true);
				m_buttonColor[i].SetState(eUIButtonState.NORMAL);
				m_buttonColor[i].Enabled = true;
			} else {
				m_buttonColor[i].SetVisible(false);
				m_buttonColor[i].SetState(eUIButtonState.DISABLED);
				m_buttonColor[i].Enabled = false;
			}
		}
		if(m_uiStateColorButton != null) {
			// The state index is pattern * 3 + 2; for example, pattern 1 selects state 5.
			m_uiStateColorButton.SwitchState(m_gameSettings.GUIPattern*3+2);
		}
	}
	public void SetButtonOffsets(Vector3[] vecOffset, CsyGameSettings gameSettings) {
		// A null array changes nothing. Only as many buttons as there are offsets, up to six, are
		// moved.
		if(vecOffset == null) return;
		for(int i = 0; i < 6; i++) {
			if(i >= vecOffset.Length) break;
			Vector3 v = vecOffset[i];
			m_buttonColor[i].Position = v;
		}
	}
	public override void SetGUIPattern(int pattern) {
		//パターンの範囲チェックとモードとの食い違い
		if(m_gameSettings.IsLandscape) { //横画面だったら
			//パターンのチェック
			if(pattern < 0 || pattern > 2) {
				Debug.Log("Illegal GUI Pattern : " + pattern);
				pattern = 0;
			}
		} else {
			//パターンのチェック
			if(pattern < 3 || pattern > 4) {
				Debug.Log("Illegal GUI Pattern : " + pattern);
				pattern = 3;
			}
		}
		// The corrected pattern is used only here: m_gameSettings.GUIPattern is not updated, and
		// SetColorCount reads that stored value.
		if(m_patternController != null) {
			m_patternController.SwitchState(pattern);
		}
		SetColorCount(m_gameSettings.ColorCount);
	}

	
	public void OnButtonColorToggle(SmtUIInputEvent inputEvent) {
		BelvevexUIToggleButton b = inputEvent.Source.GetComponent<BelvevexUIToggleButton>();
		m_rhythmGameController.SetColorNotes(b.ToggleState == eUIToggleState.ON);
	}
	
	public void OnButtonDirToggle(SmtUIInputEvent inputEvent) {
		// The toggle state's numeric value is cast straight to a direction, so the two enums must
		// line up; SetToggleDirection maps LEFT to ON.
		CsyGameSettings.eNoteDirection direction = (CsyGameSettings.eNoteDirection)inputEvent.Source.GetComponent<BelvevexUIToggleButton>().ToggleState;
		m_rhythmGameController.SetScrollDir(direction);
	}

	public void OnButtonColorCountClick() {
		// Switches between 6 and 2 colours; any other count is left as it is.
		if(m_gameSettings.ColorCount == 6) {
			m_rhythmGameController.SetColorCount(2);
		} else if(m_gameSettings.ColorCount == 2) {
			m_rhythmGameController.SetColorCount(6);
		}
	}
	
	public void OnButtonGUIPatternClick() {
		// Landscape cycles 0, 1, 2, 0. Portrait swaps 3 and 4: from 3 the increment gives 4 and (4
		// + 1) % 2 + 3 = 4; from 4 it gives 5 and (5 + 1) % 2 + 3 = 3.
		m_gameSettings.GUIPattern++;
		if(m_gameSettings.IsLandscape) {
			m_gameSettings.GUIPattern = m_gameSettings.GUIPattern % 3;
		} else {
			m_gameSettings.GUIPattern = (m_gameSettings.GUIPattern + 1) % 2 + 3;
		}
		SetGUIPattern(m_gameSettings.GUIPattern);
	}

	public void OnButtonSolvarioDown(int id) {
		// Presses and releases are ignored when no controller is assigned.
		if(m_rhythmGameController != null) {
			m_rhythmGameController.OnButtonColorPress(id);
			OnButtonSolvarioInput();
		}
	}
	public void OnButtonSolvarioRelease(int id) {
		if(m_rhythmGameController != null) {
			m_rhythmGameController.OnButtonColorRelease(id);
			OnButtonSolvarioInput();
		}
	}
	protected void OnButtonSolvarioInput() {
		int holding = 0;
		bool canHold = false;
		for(int i = 0; i < 6; i++) {
			// Controller button IDs run from 1 to 6, one above the button array index.
			if(m_rhythmGameController.IsButtonColorPress(i+1)) holding++;
		}
		// Holding outside a button stays allowed while at most one colour is pressed; with two or
		// more held, every button loses it.
		if(holding <= 1) canHold = true;
		for(int i = 0; i < 6; i++) {
			m_buttonColor[i].CanHoldOutside = canHold;
		}
	}
}
}
