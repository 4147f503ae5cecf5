using UnityEngine;

/// <summary>
/// Sits on a head or body model and keeps its swinging bones (hair, skirt) in step with the
/// model scale: AwakeInit takes the bones' rest pose, Init puts them back to it.
/// </summary>
public class PelsanexSpringBoneScaleManager : MonoBehaviour
{
	// 揺れもののボーン
	public Transform[] m_bone_tbl;

	// 揺れの計算に使うスケール
	Vector3 m_scale = Vector3.one;
	// 初期の回転
	Quaternion[] m_rest_rot_tbl;

	// スケールを設定
	public void SetScale( ref Vector3 scale )
	{
		m_scale = scale;
	}

	// 揺れものの初期化(今の姿勢を基準にする)
	public void AwakeInit()
	{
		m_rest_rot_tbl = new Quaternion[m_bone_tbl.Length];
		for( int i = 0; i < m_bone_tbl.Length; i++ ){
			m_rest_rot_tbl[i] = m_bone_tbl[i].localRotation;
		}
	}

	// 揺れをリセット(基準の姿勢に戻す)
	public void Init()
	{
		if( m_rest_rot_tbl == null ){
			AwakeInit();
		}
		for( int i = 0; i < m_bone_tbl.Length; i++ ){
			m_bone_tbl[i].localRotation = m_rest_rot_tbl[i];
		}
	}
}
