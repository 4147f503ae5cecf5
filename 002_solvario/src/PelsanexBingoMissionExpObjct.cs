/*
 * Shows one mission row: a number whose single-digit values shift both digit objects by -20, an
 * explanation text, and sprite renderers that SetLock shows only when unlocked.
 */
using UnityEngine;

public class PelsanexBingoMissionExpObjct : PelsanexRewardObjct {
	public PelsanexNumTexChanger m_number_obj;
	public SpriteRenderer[] m_invisible_obj;

	public override void Init(GameObject canvas, bool canvasParent = false)
	{
		//テキスト
		InitSetTextNum (1);

		//スプライトカラーチェンジ
		InitSetSpChangeNum (1);
		// Always passes true as canvasParent, whatever the caller supplied.
		base.Init (canvas, true);
		m_number_obj.Init ();
		m_textlist_obj.m_text_tbl [0].color = new Color (0.26666668f, 0.26666668f, 0.26666668f, 1f);
	}

	public void SetMissonNumber(int num){
		m_number_obj.SetNumber (num);
		int digitNum = m_number_obj.GetNowDigNum ();
		int num10dig = 0;
		if (digitNum == 1) {
			num10dig = -20;
		}
		for (int i = 0; i < 2; i++) {
			m_number_obj.moveObject (i, num10dig, true);
		}
	}

	public void SetMissonExp(string text){
		m_textlist_obj.m_text_tbl [0].text = text;
	}

	public void SetLock(bool unlockFlg){
		for (int i = 0; i < m_invisible_obj.Length; i++) {
			m_invisible_obj [i].enabled = unlockFlg;
		}
		m_textlist_obj.m_text_tbl [0].enabled = unlockFlg;
	}

	public void SetSpsialTextEnable(bool enabled){
		// Needs at least four m_invisible_obj entries. A later SetLock overwrites this setting.
		m_invisible_obj [3].enabled = enabled;
	}

	public void SetCanvasParentFalse(bool flg){
		m_textlist_obj.m_list.m_tetxBase_list [0].SetCanvasParentFalse (flg);
	}
}
