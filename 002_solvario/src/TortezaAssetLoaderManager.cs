/*
 * Loads the app's downloadable data in stages through one TortezaAssetLoader, driven by a mode
 * number that Update advances. It reads the local file list, downloads the server list, then walks
 * the server entries one at a time, downloading or deleting each bundle by comparing the two
 * lists' versions. Then it fetches the avatar list, fetches the file list again with a true flag,
 * and sets the completion flag. LoadStart begins the sequence, LoadStop parks it, and the getters
 * expose progress and retry counts.
 */
using UnityEngine;
using mIni;
public class TortezaAssetLoaderManager : MonoBehaviour {
	private enum eModeNo{
		none = 0,
		local_data_list_check,
		local_data_list_wait,
		data_list_download,
		data_list_download_wait,
		asset_data_download,
		asset_data_download_wait,
		avatar_data_str,
		avatar_data_str_wait,
		load_ini_save,
		load_ini_save_wait,
		all_data_download_comp,
	}


	public TortezaAssetLoader m_asset_loader;
	/// <summary>
	/// Holds an eModeNo value; none means idle.
	/// </summary>
	private int m_mode_no;
	/// <summary>
	/// Server list line count minus one; entries 0 to m_file_num-1 are processed.
	/// </summary>
	private int m_file_num;
	private int m_file_no;
	/// <summary>
	/// True while a bundle download started by AssetDownloadCalc is still pending.
	/// </summary>
	private bool m_download_req;
	private bool m_load_comp;
	private string[] m_local_str_tbl;
	private string[] m_server_str_tbl;
	/// <summary>
	/// Counts failed downloads; it is reset only by LoadStart and LoadStop.
	/// </summary>
	private int m_retry_cnt;
	/// <summary>
	/// Set when the pending download is one specific file, so its success sends a tracking event.
	/// </summary>
	private bool m_mp4_flg;




	// Use this for initialization
	void Start () {
		// Starting in none keeps Update idle until LoadStart is called.
		m_mode_no = (int)eModeNo.none;
		m_local_str_tbl = null;
		m_server_str_tbl = null;
		m_load_comp = false;
		Debug.Log("$$$$$$$$$$$$$$$$$$$$ start time:" + Time.realtimeSinceStartup );
	}

	public bool GetLoadComp(){
		return m_load_comp;
	}

	public void LoadStart(){
		m_load_comp = false;
		m_mode_no = (int)eModeNo.local_data_list_check;
		m_retry_cnt = 0;
	}

	public void LoadStop(){
		m_mode_no = (int)eModeNo.none;
		m_load_comp = false;
		m_retry_cnt = 0;
	}
	// Update is called once per frame
	void Update () {
		//一秒の30分の１＝0.0333秒
		float time = Time.realtimeSinceStartup;
		//0.033秒加算
		float time_sub = time + 0.033f;
		//一秒の30分の１だけ繰り返し
		while(time < time_sub){
			// Time is re-read each pass, so several mode steps can run in one frame until about 33
			// ms of real time pass; waiting modes simply re-check until then.
			time = Time.realtimeSinceStartup;
			switch(m_mode_no){
			case (int)eModeNo.none:
				// Forcing the limit ends the loop at once when idle.
				time = time_sub;
				break;
			case (int)eModeNo.local_data_list_check:
				//データを取得
				m_asset_loader.FileName = "LoadDataList_5_android.ini";
				m_asset_loader.LocalLoadTextBundle();
				// 次のMode
				m_mode_no = (int)eModeNo.local_data_list_wait;
				break;
			case (int)eModeNo.local_data_list_wait:
				if(m_asset_loader.ExistsFileFlg == false){
					m_mode_no = (int)eModeNo.data_list_download;
				}else{
					if(m_asset_loader.DownloadCompFlg == true){
						string text = m_asset_loader.GetText();
						if(text != null){
							// Splitting on LF and then stripping CR gives clean lines for both LF
							// and CRLF text.
							string[] text_tbl = text.Split('\n');
							int size = text_tbl.Length;
							for(int i = 0; i < size; i++){
								text = text_tbl[i].Replace("\r",string.Empty).Replace("\n" , string.Empty);
								text_tbl[i] = text;
							}
							TortezaMenuData.LocalLoadFileListText = text_tbl;
							m_local_str_tbl = TortezaMenuData.LocalLoadFileListText;
						}
						// 次のMode
						m_mode_no = (int)eModeNo.data_list_download;
					}
				}
				break;
			case (int)eModeNo.data_list_download:
				m_asset_loader.FileName = "LoadDataList_5_android.ini";
				// Fetched with false here; the same file is fetched again with true in
				// load_ini_save once all assets are done.
				m_asset_loader.DownloadTextBundle(false);
				// 次のMode
				m_mode_no = (int)eModeNo.data_list_download_wait;
				break;
			case (int)eModeNo.data_list_download_wait:
				if(m_asset_loader.DownloadCompFlg == true){
					string text = m_asset_loader.GetText();
					if(text != null){
						string[] text_tbl = text.Split('\n');
						int size = text_tbl.Length;
						for(int i = 0; i < size; i++){
							text = text_tbl[i].Replace("\r",string.Empty).Replace("\n" , string.Empty);
							text_tbl[i] = text;
						}
						TortezaMenuData.LoadFileListText = text_tbl;
						m_server_str_tbl = TortezaMenuData.LoadFileListText;
						// Progress restarts at the first server entry.
						m_file_no = 0;
						LoadFileNum();
						// 次のMode
						m_mode_no = (int)eModeNo.asset_data_download;
					}else{
						// A null text counts as a failure: the retry count rises and the list is
						// requested again.
						m_retry_cnt++;
						m_mode_no = (int)eModeNo.data_list_download;
					}
				}
				break;
			case (int)eModeNo.asset_data_download:
				AssetDownloadCalc();
				break;
			case (int)eModeNo.asset_data_download_wait:
				if(AssetDownloadWait() == false){
					// Still downloading, so the rest of this frame's time is given up.
					time = time_sub;
				}
				break;
			case (int)eModeNo.avatar_data_str:
				//データを取得
				m_asset_loader.FileName = "AvatarDataList_5.ini";
				m_asset_loader.DownloadTextBundle(false);
				// 次のMode
				m_mode_no = (int)eModeNo.avatar_data_str_wait;
				break;
			case (int)eModeNo.avatar_data_str_wait:
				if(m_asset_loader.DownloadCompFlg == true){
					if(m_asset_loader.GetDlOk() == true){
						string text = m_asset_loader.GetText();
						if(text != null){
							string[] text_tbl = text.Split('\n');
							int size = text_tbl.Length;
							for(int i = 0; i < size; i++){
								text = text_tbl[i].Replace("\r",string.Empty).Replace("\n" , string.Empty);
								text_tbl[i] = text;
							}
							TortezaMenuData.AvatarDataStrTbl = text_tbl;
						}
						// 次のMode
						m_mode_no = (int)eModeNo.load_ini_save ;
					}else{
						// A failed avatar list request is sent again.
						m_mode_no = (int)eModeNo.avatar_data_str;
					}
				}
				break;
			case (int)eModeNo.load_ini_save :
				//データを取得
				m_asset_loader.FileName = "LoadDataList_5_android.ini";
				// Only after this second fetch succeeds is completion reported.
				m_asset_loader.DownloadTextBundle(true);
				// 次のMode
				m_mode_no = (int)eModeNo.load_ini_save_wait;
				break;
			case (int)eModeNo.load_ini_save_wait :
				if(m_asset_loader.DownloadCompFlg == true){
					if(m_asset_loader.GetDlOk() == true){
						// 次のMode
						m_mode_no = (int)eModeNo.all_data_download_comp ;
					}else{
						m_mode_no = (int)eModeNo.load_ini_save ;
					}
				}
				break;
			case (int)eModeNo.all_data_download_comp:
				Debug.Log("load complite!!!");
				// This is the flag GetLoadComp returns to callers.
				m_load_comp = true;
				m_mode_no = (int)eModeNo.none;
				time = time_sub;
				Debug.Log("$$$$$$$$$$$$$$$$$$$$ end time:" + time_sub );
				break;

			default:
				break;
			}
		}
	}

	private void LoadFileNum(){
		int size = m_server_str_tbl.Length;
		// For example, text ending in a newline splits into a trailing empty entry: 5 lines give 6
		// entries, so m_file_num is 5 and the empty one is skipped.
		m_file_num = (size)-1;
	}

	/// <summary>
	/// Each list line is "name,version". Decides for entry m_file_no whether to download its
	/// bundle, delete it, or skip it, then always moves to the wait mode.
	/// </summary>
	private void AssetDownloadCalc(){
		int get_version = 0;
		int def_version = 0;
		int size = 0;
		string[] local_str_tbl = null;
		string[] server_str_tbl = null;
		size = 0 ;
		if(m_local_str_tbl != null){
			// The local line is used only below length minus one, the same limit the server list
			// uses.
			size = m_local_str_tbl.Length-1;
		}
		int file_no = m_file_no;
		if((m_local_str_tbl != null) && size > file_no)
		{
			local_str_tbl = m_local_str_tbl[m_file_no].Split(',');
			if((local_str_tbl != null) && 
			   (local_str_tbl.Length > 1))
			{
				// TryParse leaves 0 when the version field is not a number.
				int.TryParse(local_str_tbl[1], out get_version);
			}
			else
			{
				get_version = 0;
			}
		}
		else
		{
			get_version = 0;
		}
		if(m_server_str_tbl != null){
			server_str_tbl = m_server_str_tbl[m_file_no].Split(',');
			if((server_str_tbl != null) && 
			   (server_str_tbl.Length > 1))
			{
				int.TryParse(server_str_tbl[1], out def_version);
			}
		}
		// A download is needed when the local line is missing, its version or name differs, or the
		// file is absent. For example, local "a.dat,3" and server "a.dat,4" differ in version, so
		// a.dat is downloaded.
		if(((server_str_tbl != null) && 
		    ((local_str_tbl == null) || 
		     (get_version != def_version) ||
		     (string.Equals(local_str_tbl[0] , server_str_tbl[0]) == false))) ||
		   (m_asset_loader.ExistsCheck(server_str_tbl[0]) == false))
		{
			//ファイルの更新日を調べて最新じゃなかったらファイルを更新
			if(def_version > 0)
			{
				
				m_asset_loader.FileName = server_str_tbl[0];
				
				m_asset_loader.DownloadBundle(true);
				m_download_req = true;
				if(m_asset_loader.FileName == "otome_syachisum2014_00cam.dat"){
					m_mp4_flg = true;
				}else{
					m_mp4_flg = false;
				}
			}else{
				if(m_asset_loader.ExistsCheck(server_str_tbl[0]) == true){
					m_asset_loader.DeleteFile(server_str_tbl[0]);
				}
			}
		}else{
			// Even when up to date, a non-positive server version removes the local file.
			if((def_version <=0) && m_asset_loader.ExistsCheck(server_str_tbl[0])){
				m_asset_loader.DeleteFile(server_str_tbl[0]);
			}

			m_download_req = false;
		}
		m_mode_no = (int)eModeNo.asset_data_download_wait;

	}

	/// <summary>
	/// Returns true once the current entry is settled. A failed download leaves m_file_no
	/// unchanged, so the same entry is retried on the next AssetDownloadCalc.
	/// </summary>
	private bool AssetDownloadWait(){
		bool ret = false;
		if(m_download_req == true){
			if(m_asset_loader.DownloadCompFlg == true){
				if(m_asset_loader.GetDlOk() == true){
					m_file_no++;
					if(m_mp4_flg == true){
						TortezaMetapsManager.TrackEvent("otome_syachisum2014_00cam" , "download" ,1 );
					}
				}else{
					m_retry_cnt++;
				}
				// Unused assets are freed after each finished download.
				Resources.UnloadUnusedAssets();
				m_download_req = false;
				ret = true;
			}
		}else{
			m_file_no++;
			ret = true;
		}
		if(m_download_req == false){
			// Once the index reaches m_file_num, loading moves on to the avatar list.
			if(m_file_no >=m_file_num){
				m_mode_no = (int)eModeNo.avatar_data_str;
			}else{
				m_mode_no = (int)eModeNo.asset_data_download;
			}
		}
		
		return ret;
	}

	public float GetFileLoadPar(){
		float ret = 0.0f;
		if(m_file_num > 0){
			// For example, 2 of 4 entries gives 0.5; before the list arrives m_file_num is 0 and
			// this returns 0.
			ret = (float)m_file_no/(float)m_file_num;
			if(ret > 1.0f){
				ret = 1.0f;
			}
		}
		return ret;
	}

	public int GetFileNum(){
		return m_file_num;
	}

	public int GetFileNo(){
		return m_file_no;
	}

	public int GetRetryNum(){
		return m_retry_cnt;
	}


}
