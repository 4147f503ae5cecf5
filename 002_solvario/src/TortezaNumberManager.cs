/*
 * Shows a non-negative integer as one decimal digit per slot, setting sprite entry 0 of each
 * slot's TortezaSpriteChangeList. Components are cached on Awake or on the first SetNumber. Every
 * redraw hides all slots first, then shows the ones it needs, either with SetActive or, when
 * m_sprite_use is set, by toggling each SpriteRenderer.
 */
using UnityEngine;

public class TortezaNumberManager : MonoBehaviour {

	public GameObject[] m_number_obj_tbl;
	public SpriteRenderer[] m_number_sprite_tbl;
	public int m_init_number;
	public bool m_left_side;			//右に寄せるか
	public bool m_zero_view = true;	//ゼロを表示させるか
	public bool m_sprite_use;

	const int C_NUMBER_SPRITE = 0;
	TortezaSpriteChangeList[] m_sprite_change_tbl;

	int m_keta;
	int m_number;

	private bool m_init_flg;

	private void Awake(){
		m_number = m_init_number;
		Init();
	}

	/// <summary>
	/// Every digit object must carry a TortezaSpriteChangeList and a SpriteRenderer, or the later
	/// lookups hit null.
	/// </summary>
	void Init(){
		if( m_number_obj_tbl != null ){
			//桁数取得
			m_keta = m_number_obj_tbl.Length;
			//コンポーネント取得
			m_sprite_change_tbl = new TortezaSpriteChangeList[m_keta];
			m_number_sprite_tbl = new SpriteRenderer[m_keta];
			for( int i=0; i<m_keta; i++ ){
				m_sprite_change_tbl[i] = m_number_obj_tbl[i].GetComponent<TortezaSpriteChangeList>();
				m_number_sprite_tbl[i] = m_number_obj_tbl[i].GetComponent< SpriteRenderer >();
			}
		}
		m_init_flg = true;
	}

	//番号設定
	public void SetNumber( int number ){
		int n;
		n = number;

		// Negative input is drawn as 0.
		if( number < 0 ){
			n = 0;
		}

		m_number = n;
		if( m_init_flg == false ){
			Init();
		}
		//桁数の設定
		ChangeNumber();
	}

	void ChangeNumber(){
		int i;
		int number = m_number;
		int sprite_num;
		bool zero_flg = false;
		//一旦全てを削除する
		for( i=0; i<m_keta; i++ ){
			if( !m_sprite_use ){
				m_number_obj_tbl[i].SetActive( false );
			} else {
				m_number_sprite_tbl[i].enabled = false;
			}
		}

		if( !m_left_side ){
			for( i=0; i<m_keta; i++ ){
				// Slot 0 holds the ones digit: 42 in five slots sets slot 0 to 2 and slot 1 to 4,
				// and slots 2–4 show 0 unless m_zero_view is off.
				sprite_num = number%10;

				//ゼロ表示せずを行ったらフラグが経っていたらスルー
				if( zero_flg == false ){
					if( !m_sprite_use ){
						m_number_obj_tbl[i].SetActive( true );
					} else {
						m_number_sprite_tbl[i].enabled = true;
					}
				}

				m_sprite_change_tbl[i].m_sprite_change_list[C_NUMBER_SPRITE].SetSprite( sprite_num );
				number /= 10;

				//ゼロ表示せずであったら、ゼロが出たらフラグを立てる
				if( m_zero_view == false && number == 0 ){
					// With m_zero_view off, slots after the highest digit still get a 0 sprite but
					// stay hidden, and a value of 0 still shows one "0".
					zero_flg = true;
				}
			}
		} else {
			//数を数える側
			int len = 0;
			// Counts the digits, capped at the slot count: 42 in five slots gives len 2 and is
			// drawn in slots 3 and 4 with no leading zeros, while digits beyond the slot count are
			// dropped.
			for( i=0; i<m_keta; i++ ){
				sprite_num = number%10;
				len ++;
				number /= 10;
				if( number == 0 ){
					break;
				}
			}

			//描画
			number = m_number;
			for( i=(m_keta-len); i<m_keta; i++ ){
				sprite_num = number%10;

				//ゼロ表示せずを行ったらフラグが経っていたらスルー
				if( zero_flg == false ){
					if( !m_sprite_use ){
						m_number_obj_tbl[i].SetActive( true );
					} else {
						m_number_sprite_tbl[i].enabled = true;
					}
				}

				m_sprite_change_tbl[i].m_sprite_change_list[C_NUMBER_SPRITE].SetSprite( sprite_num );
				number /= 10;

				//ゼロ表示せずであったら、ゼロが出たらフラグを立てる
				if( m_zero_view == false && number == 0 ){
					zero_flg = true;
				}
			}
		}
	}

	//スプライトを全て非表示にする
	public void SetNumberHide(){
		for( int i=0; i<m_number_obj_tbl.Length; i++ ){
			if( !m_sprite_use ){
				m_number_obj_tbl[i].SetActive( false );
			} else {
				m_number_sprite_tbl[i].enabled = false;
			}
		}
	}
}
