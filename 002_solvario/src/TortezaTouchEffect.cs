/*
 * Plays a tap effect on each left-button press or touch. It moves and randomly rotates a parent
 * transform to the pointer's world point and restarts the AE controller, then deactivates the
 * effect once the controller stops playing. One static flag, shared by all instances and set
 * through SetTouchView, turns this on or off.
 */
using UnityEngine;

public class TortezaTouchEffect : MonoBehaviour {
	
	public GameObject		m_touch_effect_obj;	//	 : タップ時のエフェクトのオブジェ、
	public GameObject		m_transform_obj;	//	 : 回転させる親オブジェクト
	private prironor.ae.BelvevexAEController	m_touch_ae;	//	 : AEのエフェクトのコントローラー
	static private bool		m_touch_view;		//	 : 表示するかどうかのフラグ
	// Use this for initialization
	void Start () {
		m_touch_ae = m_touch_effect_obj.GetComponent<prironor.ae.BelvevexAEController>();
		// The flag is static, so each instance's Start resets it to true for every instance,
		// overriding an earlier SetTouchView(false).
		m_touch_view = true;

	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_touch_view == true)
		{
			if(m_touch_ae.IsPlaying() == false)
			{
				m_touch_effect_obj.SetActive(false);
			}
			
			if(Input.GetMouseButtonDown(0))
			{
				Vector2 point = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
				
				Vector3 pos = new Vector3();
				Vector3 rot = Vector3.zero;
				
				// The integer Random.Range excludes 36, so the angle is a multiple of 10 from 0 to
				// 350.
				rot.z = Random.Range(0, 36) * 10;
				m_transform_obj.transform.localRotation = Quaternion.Euler(rot);
				
				// Only x and y come from the pointer; z is taken from the AE object's local z.
				pos.Set(point.x, point.y, m_touch_ae.transform.localPosition.z);
				m_transform_obj.transform.localPosition = pos;
				m_touch_effect_obj.SetActive(true);
				m_touch_ae.Play();
			}
		}
	}
	
	public static void	SetTouchView(bool flg)
	{
		m_touch_view = flg;
	}
}
