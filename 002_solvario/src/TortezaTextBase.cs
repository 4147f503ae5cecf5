using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Creates or reuses a UI Text object and keeps it at its parent's position plus m_ofs_pos each
/// frame.
/// </summary>
public class TortezaTextBase : MonoBehaviour {
	//--------------------------------------
	// public
	//--------------------------------------
	public GameObject			m_text_prefab;
	public GameObject			m_canvas;
	public GameObject			m_parent_obj;
	public bool					m_create_flg;
	public Vector3				m_ofs_pos;
	public bool					m_canvas_parent_false;
	//--------------------------------------
	// private
	//--------------------------------------
	private GameObject			m_text_obj;
	private Text				m_text_scr;
	private int					m_tbl_num;
	private Transform			m_parent_trans;
	
	public void SetCanvas(GameObject obj)
	{
		m_canvas = obj;
	}
	
	/// <summary>
	/// テキストのクリエイト
	/// </summary>
	/// <param name="z_pos"></param>
	public GameObject CreateText(float z_pos = 0.0f)
	{
		GameObject text_obj;
		
		if(m_create_flg)
		{
			text_obj = (GameObject)GameObject.Instantiate(m_text_prefab);
			text_obj.transform.parent = this.transform;
			text_obj.transform.localPosition = Vector3.zero;
		}
		else
		{
			// With m_create_flg false, the prefab reference itself is used and moved rather than
			// copied.
			text_obj = m_text_prefab;
		}
		
		//理由：Canvas下に生成するのは良いが、localcaleがおかしくなる場合があるので、下記セット
		if(!m_canvas_parent_false)
		{
			text_obj.transform.SetParent(m_canvas.transform);
			// All three axes take the z scale, giving a uniform scale after reparenting.
			float local_scale = text_obj.transform.localScale.z;
			text_obj.transform.localScale = new Vector3(local_scale, local_scale, local_scale);
		}
		
		m_text_obj = text_obj;
		m_text_scr = text_obj.GetComponent<Text>();

		// With no m_parent_obj set, the text follows this object's own parent.
		if(m_parent_obj == null)
		{
			m_parent_trans = this.gameObject.transform.parent;
		}
		else
		{
			m_parent_trans = m_parent_obj.GetComponent<Transform>();
		}
		
		return m_text_obj;
	}
	
	void LateUpdate()
	{
		if(m_text_obj != null)
		{
			if(m_parent_trans != null)
			{
				// Runs in LateUpdate so the text follows the parent after that frame's movement.
				m_text_obj.transform.position = m_parent_trans.position + m_ofs_pos;
			}
			else
			{
				// Once the followed transform is gone, this component's object destroys itself
				// along with any text object it instantiated.
				if(m_create_flg)
				{
					Destroy(m_text_obj);
				}
				Destroy(this.gameObject, 0.0f);
			}
		}
	}

	/// <summary>
	/// テキストだけ修正
	/// </summary>
	/// <param name="txt"></param>
	public void SetText(string txt)
	{
		if(m_text_scr == null)
		{
			// Creates the text on first use, so SetText works without an earlier CreateText.
			CreateText();
		}
		
		m_text_scr.text = txt;
	}

	/// <summary>
	/// テキストの色を変える
	/// </summary>
	/// <param name="col"></param>
	public void SetColor(Color col)
	{
		// Needs CreateText or SetText to have run first.
		m_text_scr.color = col;
	}
	
	/// <summary>
	/// Textの取得
	/// </summary>
	/// <returns></returns>
	public Text GetTextScr()
	{
		return m_text_scr;
	}
	
	/// <summary>
	/// 親のオブジェを取得
	/// </summary>
	/// <returns></returns>
	public GameObject GetTextObj()
	{
		return m_text_obj;
	}
	
	/// <summary>
	/// 表示を変える
	/// </summary>
	/// <param name="flg"></param>
	public void SetEnable(bool flg)
	{
		if(m_text_scr != null)
		{
			m_text_scr.enabled = flg;
		}
	}

	/// <summary>
	/// SetParentしない時
	/// </summary>
	/// <param name="flg"></param>
	public void SetCanvasParentFalse(bool flg)
	{
		m_canvas_parent_false = flg;
	}
}
