using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カード画像リスト.
/// Two kinds: a list saved in a bundle prefab holds its sprites (m_sprite_tbl, ids in m_id_tbl);
/// a buffer set up by Init loads each image on first request through its TortezaAssetLoader
/// (from the local cache, else downloaded), keeps at most Init's count of them (the least
/// recently used go first, except the ids of SetNotRemoveId) and reports the loads through
/// GetEndLoad and CheckUpdate. A sprite not loaded yet comes back null.
/// </summary>
public class TortezaCardList : MonoBehaviour {

	public enum eType {
		card = 0,		// カード (sprite no = card id - 1)
		avatar,			// アバターパーツ (by id)
	}

	private enum eLoadStep {
		none = 0,
		download_wait,
		load_wait,
	}

	// プレハブに保存されたリスト
	public Sprite[]		m_sprite_tbl;
	public int[]		m_id_tbl;

	private int					m_buffer_max;
	private string				m_ext;
	private string				m_full_suffix;		// 通常画像の名前の後ろ
	private string				m_half_suffix;		// 小さい画像の名前の後ろ
	private int					m_digit;			// 番号の桁数 (0 or less: as is)
	private eType				m_type;
	private TortezaAssetLoader	m_asset_loader;
	private int[]				m_not_remove_id = new int[0];

	private Dictionary<string, Sprite>	m_sprite_dic = new Dictionary<string, Sprite>();
	private Dictionary<string, int>		m_name_id_dic = new Dictionary<string, int>();
	private List<string>		m_use_list = new List<string>();		// 古い順
	private List<string>		m_load_list = new List<string>();		// 読み込み待ち
	private List<string>		m_fail_list = new List<string>();		// 読み込めなかった
	private string				m_load_name;
	private eLoadStep			m_load_step = eLoadStep.none;
	private bool				m_update_flg;

	// 初期化 (max: buffered images, ext: file extension, full/half: name suffixes, digit: zero padding)
	public void Init( int max, string ext, string full_suffix, string half_suffix, int digit, eType type ) {
		m_buffer_max	= max;
		m_ext			= ext;
		m_full_suffix	= full_suffix;
		m_half_suffix	= half_suffix;
		m_digit			= digit;
		m_type			= type;
		m_sprite_dic.Clear();
		m_name_id_dic.Clear();
		m_use_list.Clear();
		m_fail_list.Clear();
		LoadListClear();
	}

	public void SetAssetLoader( TortezaAssetLoader loader ) {
		m_asset_loader = loader;
	}

	// バッファから外さないID
	public void SetNotRemoveId( int[] id_tbl ) {
		m_not_remove_id = id_tbl;
	}

	// 読み込み待ちを捨てる
	public void LoadListClear() {
		m_load_list.Clear();
		m_load_name = null;
		m_load_step = eLoadStep.none;
	}

	// 読み込みが全て終わったか
	public bool GetEndLoad() {
		return m_load_list.Count == 0 && m_load_step == eLoadStep.none;
	}

	// 前回から新しく読み込んだか
	public bool CheckUpdate() {
		bool flg = m_update_flg;
		m_update_flg = false;
		return flg;
	}

	// カード画像 (no = card id - 1)
	public Sprite GetCardSprite( int no, bool half = false ) {
		if( m_asset_loader == null ) {
			return GetTblSprite( no );
		}
		return GetLoadSprite( no + 1, half );
	}

	// カードIDで小さい画像
	public Sprite GetCardIdSprite2( int card_id ) {
		return GetCardSprite( card_id - 1, true );
	}

	// IDで画像
	public Sprite GetIdToSprite( int id ) {
		if( m_asset_loader == null ) {
			if( m_id_tbl != null && m_id_tbl.Length > 0 ) {
				return GetTblSprite( System.Array.IndexOf( m_id_tbl, id ) );
			}
			return GetTblSprite( id );
		}
		return GetLoadSprite( id, false );
	}

	private Sprite GetTblSprite( int no ) {
		if( m_sprite_tbl == null || no < 0 || no >= m_sprite_tbl.Length ) {
			return null;
		}
		return m_sprite_tbl[no];
	}

	private Sprite GetLoadSprite( int id, bool half ) {
		string name = id.ToString( m_digit > 0 ? "D" + m_digit : "D" ) + ( half ? m_half_suffix : m_full_suffix ) + m_ext;
		Sprite sprite;
		if( m_sprite_dic.TryGetValue( name, out sprite ) ) {
			m_use_list.Remove( name );
			m_use_list.Add( name );
			return sprite;
		}
		if( !m_load_list.Contains( name ) && name != m_load_name && !m_fail_list.Contains( name ) ) {
			m_load_list.Add( name );
			m_name_id_dic[name] = id;
		}
		return null;
	}

	void Update() {
		if( m_asset_loader == null ) {
			return;
		}
		switch( m_load_step ) {
		case eLoadStep.none:
			if( m_load_list.Count > 0 ) {
				m_load_name = m_load_list[0];
				m_load_list.RemoveAt( 0 );
				m_asset_loader.FileName = m_load_name;
				// 保存済みならローカルから、無ければダウンロードしてから
				if( m_asset_loader.ExistsCheck( m_load_name ) ) {
					m_asset_loader.LocalLoadBundle();
					m_load_step = eLoadStep.load_wait;
				}
				else {
					m_asset_loader.DownloadCompFlg = false;
					m_asset_loader.DownloadBundle( true );
					m_load_step = eLoadStep.download_wait;
				}
			}
			break;

		case eLoadStep.download_wait:
			if( m_asset_loader.DownloadCompFlg ) {
				if( m_asset_loader.GetDlOk() ) {
					m_asset_loader.LocalLoadBundle();
					m_load_step = eLoadStep.load_wait;
				}
				else {
					m_fail_list.Add( m_load_name );
					m_load_name = null;
					m_load_step = eLoadStep.none;
				}
			}
			break;

		case eLoadStep.load_wait:
			if( m_asset_loader.GetLoadComp() ) {
				Texture2D tex = m_asset_loader.CreateTexture2D();
				if( tex != null ) {
					Sprite sprite = Sprite.Create( tex, new Rect( 0.0f, 0.0f, tex.width, tex.height ), new Vector2( 0.5f, 0.5f ) );
					AddSprite( m_load_name, sprite );
					m_update_flg = true;
				}
				else {
					m_fail_list.Add( m_load_name );
				}
				m_load_name = null;
				m_load_step = eLoadStep.none;
			}
			break;
		}
	}

	// バッファに追加 (the least recently used images beyond the count are dropped)
	private void AddSprite( string name, Sprite sprite ) {
		m_sprite_dic[name] = sprite;
		m_use_list.Remove( name );
		m_use_list.Add( name );
		int i = 0;
		while( m_use_list.Count > m_buffer_max && i < m_use_list.Count ) {
			string old = m_use_list[i];
			int id;
			m_name_id_dic.TryGetValue( old, out id );
			if( old != name && System.Array.IndexOf( m_not_remove_id, id ) < 0 ) {
				m_sprite_dic.Remove( old );
				m_use_list.RemoveAt( i );
			}
			else {
				i++;
			}
		}
	}
}
