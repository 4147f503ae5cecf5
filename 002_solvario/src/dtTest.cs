/*
 * Plays an input-triggered animation sequence of up to ten arm clones. Start builds ten arms and
 * ten disks from prefabs. A click or A key starts or restarts the run; D or Escape stops it. While
 * running, Calc starts the two scene objects' motions and launches arms one by one, and SetDisk
 * attaches a disk to each arm once its motion has run far enough.
 */
using UnityEngine;

public class dtTest : MonoBehaviour {
	// MonoBehaviourを継承したクラスをAddComponentで追加した時は
	// コンストラクタの代わりにAwakeやStartが呼ばれます
	public int m_arm_num = 10;
	public int m_gatya_num = 10;
	public GameObject[] m_obj;
	public GameObject[] m_obj_prefab;
	protected GameObject[] m_obj_tbl;
	protected GameObject[] m_disk_tbl;
	/// <summary>
	/// Slots 0 and 1 are the two scene objects in m_obj; slot 2+i belongs to arm clone i.
	/// </summary>
	protected TortezaMotionChange[] m_motion;
	public int[] m_disk_type;
	public bool[] m_disk_set_flg;
	public float m_timer;
	public int m_arm_play_num;
	public bool m_start_flg;
	public int m_mode;
	void Start () {
		m_obj_tbl = new GameObject[10];
		m_disk_tbl = new GameObject[10];
		m_disk_type = new int[10];
		m_motion = new TortezaMotionChange[12];
		m_disk_set_flg = new bool[10];
		m_motion[0] = m_obj[0].GetComponent<TortezaMotionChange>();
		m_motion[1] = m_obj[1].GetComponent<TortezaMotionChange>();
		for (int i = 0; i < 10; i++) {
			m_obj_tbl[i] = Instantiate(m_obj_prefab[0]) as GameObject; 	
			m_motion[2+i] = m_obj_tbl[i].GetComponent<TortezaMotionChange>();
			m_obj_tbl[i].SetActive(false);
			m_obj_tbl[i].name = "arm " + i;
			m_disk_tbl[i] = Instantiate(m_obj_prefab[1]) as GameObject; 	
			m_disk_tbl[i].SetActive(false);
			// Disk types cycle 0, 1, 2; arm 4 gets 4 % 3 = 1.
			m_disk_type[i] = i%3;
			m_disk_set_flg[i] = false;
		}
		m_obj_tbl[0].SetActive(true);
	}
	
	private void SetDisk(int no, int disk_type){
		// Each disk is attached only once per run.
		if(m_disk_set_flg[no] == true){
			return;
		}
		int motion_no;
		if(no == 0){
			motion_no = 0;
		}else{
			motion_no = 1;
		}
		// Arm 0 plays motion 0 and needs 1.3 from PlayTime; every other arm plays motion 1 and
		// needs 1.8.
		float timer = m_motion[2+no].PlayTime(motion_no);
		bool flg = false;
		if(no == 0){
			float target_timer = 1.3f;
			if(timer >= target_timer){
				m_disk_set_flg[no] = true;
				flg = true;
			}
		}else{
			float target_timer =1.8f; 
			if(timer >= target_timer){
				m_disk_set_flg[no] = true;
				flg = true;
			}
		}
		if(flg == true){
			TortezaTarget target = m_obj_tbl[no].GetComponent<TortezaTarget>();
			TortezaMaterialChange mc = m_disk_tbl[no].GetComponent<TortezaMaterialChange>();
			// Parenting to the arm's first target with a zero local pose makes the disk move with
			// the arm.
			m_disk_tbl[no].transform.parent = target.m_target[0].transform;
			m_disk_tbl[no].transform.localPosition = Vector3.zero;
			m_disk_tbl[no].transform.localRotation = Quaternion.identity;
			m_disk_tbl[no].SetActive(true);
			mc.SetMaterial(disk_type);
		}
	}
	
	private void Calc(){
		if(m_mode != 0){
			m_timer += Time.deltaTime;
			for(int i = 0; i < m_arm_play_num; i++){
				SetDisk(i, m_disk_type[i]);
				// An arm whose motion has finished is hidden with its disk.
				if(m_motion[2+i].IsPlay() == false){
					m_obj_tbl[i].SetActive(false);
					m_disk_tbl[i].SetActive(false);
				}
			}
			if(m_gatya_num > m_arm_play_num ){
				// Each later arm starts 0.5 after the previous one: with 2 arms playing, the third
				// starts at m_timer 0.5, the fourth at 1.0. m_gatya_num must stay at or below 10.
				float link_timer = 0.5f*(m_arm_play_num-1);
				if(m_timer >= link_timer){
					m_obj_tbl[m_arm_play_num].SetActive(true);
					m_motion[2+m_arm_play_num].Play(1);
					m_arm_play_num++;
				}
			}

		}
		// Runs once per run, starting the first arm and, when m_gatya_num is at least 2, the
		// second.
		if(m_mode == 0){
			m_mode = 1;
			m_motion[0].Play(0);
			m_motion[1].SetSpeed(1.0f);
			m_motion[1].Play(0);
			m_motion[2].Play(0);
			m_arm_play_num = 1;
			if(m_gatya_num >= 2){
				m_obj_tbl[1].SetActive(true);
				m_motion[3].Play(1);
				m_arm_play_num++;
			}
		}else if(m_mode == 1){
			if(m_motion[0].IsPlay() == false){
				m_mode = 2;
				// When the first scene motion ends, its second motion follows.
				m_motion[0].Play(1);
			}		
		}
	}
	// MonoBehaviourを継承したクラスでは、
	// Updateが1フレームごとに呼ばれます
		
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.A) == true || Input.GetMouseButtonDown(0) == true ){
			// The first press only sets m_start_flg; a press during a run resets everything before
			// the flag is set again, so the run restarts.
			if(m_start_flg == true){
				m_start_flg = false;
				m_mode = 0;
				m_arm_play_num = 0;
				m_timer = 0;
				m_motion[0].Stop();
				// The second scene object is played at speed 0.
				m_motion[1].SetSpeed(0.0f);
				m_motion[1].Play(0);
				for (int i = 0; i < 10; i++) {
					m_disk_tbl[i].SetActive(false);
					m_disk_set_flg[i] = false;
					m_motion[2+i].Stop();
					m_obj_tbl[i].SetActive(false);
					m_disk_tbl[i].SetActive(false);
				}
				m_obj_tbl[0].SetActive(true);
			}
			m_start_flg = true;
		}
		
		if(Input.GetKeyDown(KeyCode.D)== true || Input.GetKeyDown(KeyCode.Escape) == true){
			// Stops the run and clears the disks and their attach flags.
			m_start_flg = false;
			m_mode = 0;
			m_arm_play_num = 0;
			m_timer = 0;
			m_motion[0].Stop();
			m_motion[1].SetSpeed(0.0f);
			m_motion[1].Play(0);
			for (int i = 0; i < 10; i++) {
				m_disk_tbl[i].SetActive(false);
				m_disk_set_flg[i] = false;
			}
		}
		
		if(m_start_flg == true){
			Calc();
		}
	}
}
