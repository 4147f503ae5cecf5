/*
 * Pulses the alpha of one material on a skinned mesh between 1 and m_low while m_flg is set. Mode
 * 0 fades down and mode 1 fades up, each taking (1 − m_low) / m_speed seconds; with the defaults
 * 0.25 and 1 that is 0.75 s per half and 1.5 s per full cycle. The RGB of the colour stays white.
 */
using UnityEngine;

public class TortezaTexAlphaAnime : MonoBehaviour
{
	public SkinnedMeshRenderer m_skin_mesh;
	public bool m_flg = true;
	public float m_speed = 1.0f;
	public float m_low = 0.25f;
	public int m_use_tex_no = 2;
	private float m_timer;
	private int m_mode = 0;
	private float m_alpha = 1.0f;
	private float m_check_time;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_flg == true){
			m_check_time = 1.0f - m_low;
			if(m_mode == 0){
				m_timer += (Time.deltaTime * m_speed);
				m_alpha = 1.0f - m_timer;
				if(m_timer >= m_check_time){
					m_alpha = m_low;
					m_timer = 0;
					m_mode = 1;
				}
			}else if(m_mode == 1){
				m_timer += (Time.deltaTime * m_speed);
				m_alpha = m_low + m_timer;
				if(m_timer >= m_check_time){
					m_alpha = 1.0f;
					m_timer = 0;
					m_mode = 0;
				}
			}else{
				m_mode = 0;
			}
			m_skin_mesh.materials[m_use_tex_no].color = new Color(1, 1, 1, m_alpha);
		}
	}
}
