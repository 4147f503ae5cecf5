/*
 * Downloads files over HTTP with a basic-auth header into the app's persistent data folder, reads
 * them back through WWW file URLs, and hands out the results as asset bundle objects, text,
 * textures or raw bytes. Each public Download or LocalLoad call starts a coroutine. The coroutine
 * resets its flags, fills the matching result fields and finally sets a completion flag. Callers
 * poll that flag together with GetDlOk, ExistsFileFlg and TimeOutFlg before reading results. The
 * static paths are set by CreatePath (run from Start) or by GetDownloadPath/GetLoadPath, so one of
 * these must run before any load. The cache-clear methods delete cached files by extension and by
 * a fixed list of names.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
public class TortezaAssetLoader : MonoBehaviour {

	private enum eLoadType{
		asset_bundle = 0,
		text,
		texture,
	}
	/// <summary>
	/// Seconds that Download waits without any rise in progress before it aborts.
	/// </summary>
	private const float C_TIME_OUT = 20.0f;
	/// <summary>
	/// Seconds a single Download may run in total before it aborts, however much progress it makes.
	/// </summary>
	private const float C_TOTAL_TIME_OUT = 600.0f;

	private string m_bundle_url;
	public string m_asset_name;
	private string m_file_name;
	public int m_version;					//取得バージョン

	//各データ
	private AssetBundle		m_asset_bundle;		//ダウンロードするアセット
	private TextAsset		m_text_asset;		//ダウンロードするテキスト
	private string			m_text_data;
	private Texture2D		m_texture;
	/// <summary>
	/// Set by LocalLoad and cleared when a bundle is taken or unloaded, so each loaded bundle is
	/// handed out once.
	/// </summary>
	private bool 			m_load_comp;
	/// <summary>
	/// Shared by Download, DownloadText and LocalLoadText, so running more than one of them on the
	/// same instance mixes their completion states.
	/// </summary>
	private bool 			m_download_comp;
	private bool 			m_exists_file;
	private bool 			m_error;
	/// <summary>
	/// True only after a download finished in time with no WWW error. Progress is forced to 1 even
	/// on failure, so this flag is what tells success apart.
	/// </summary>
	private bool 			m_dl_ok;
	private string 			m_text;
	private float			m_progress;

	private byte[]			m_byte_tbl;
	
	private float			m_old_time;

		
	static public string C_DOWNLOAD_PATH;
	static public string C_LOAD_PATH;
	static private string C_PATH;
	static private string C_BUNDLE_PATH;
	static private string C_BUNDLE_PATH_COMMON;

	private float m_old_prog_time;
	private float m_old_progress;
	private bool m_dispose;
	private bool m_time_out_flg;
	private float m_start_time;

	static public string GetDownloadPath(){
		C_DOWNLOAD_PATH = Application.persistentDataPath + "/";
		return C_DOWNLOAD_PATH;
	}

	static public string GetLoadPath(){
		C_DOWNLOAD_PATH = Application.persistentDataPath + "/";
		C_LOAD_PATH = "file://" + C_DOWNLOAD_PATH;
		return C_LOAD_PATH;
	}

	// Use this for initialization
	void Start () {
		m_load_comp = false;
		CreatePath();
		m_old_time = Time.time;
	}

	public void CreatePath(){
		C_DOWNLOAD_PATH = Application.persistentDataPath + "/";
		C_LOAD_PATH = "file://" + C_DOWNLOAD_PATH;
		// Remote base folder. A name such as "a.unity3d" resolves to C_PATH +
		// "android_5/a.unity3d", while "b.csv" resolves to C_PATH + "common/b.csv".
		C_PATH = LorvariaHttp.GetHostUrl() + "/qualanex_res/assetbundle/";
		C_BUNDLE_PATH_COMMON = C_PATH + "common/";
		C_BUNDLE_PATH = C_PATH +"android_5/";
	}

	public static string DownloadPath{
		get{ return C_DOWNLOAD_PATH; }
		set{}
	}

	public string FileName{
		get{ return m_file_name; }
		set{ m_file_name = value; }
	}

	public bool ExistsFileFlg{
		get{ return m_exists_file; }
		set{ m_exists_file = value; }
	}

	public bool DownloadCompFlg{
		get{ return m_download_comp; }
		set{ m_download_comp = value; }
	}

	public bool ErrorFlg{
		get{ return m_error; }
		set{}
	}

	public bool TimeOutFlg{
		get{ return m_time_out_flg; }
		set{}
	}

	/// <summary>
	/// With write_flg false the bytes are fetched and success is reported, but nothing is saved to
	/// disk.
	/// </summary>
	public void DownloadBundle(bool write_flg = true){
		StartCoroutine(Download(write_flg));
	}

	public void LocalLoadBundle(int load_type = 0){
		StartCoroutine(LocalLoad());
	}

	public void DownloadTextBundle(bool write_flg = true){
		StartCoroutine(DownloadText(write_flg));
	}

	public void LocalLoadTextBundle(){
		StartCoroutine(LocalLoadText());
	}


	//アセットのダウンロード
	private IEnumerator Download(bool write_flg){
		//保存先
		string path = C_DOWNLOAD_PATH + m_file_name;
		//通信切れフラグ
		m_download_comp = false;
		//確認用
		Debug.Log("path:" + path);
		if(!File.Exists(path))
		{
			Debug.Log("file no exists");
		}else{
			Debug.Log("file exists");
		}
		
		//ダウンロードするURL
		string bundle_path; 
		// Any name containing "unity3d" counts as a platform bundle. Every other name is fetched
		// from the common folder.
		if(m_file_name.IndexOf("unity3d") >= 0){
			bundle_path = C_BUNDLE_PATH + m_file_name;
		}else{
			bundle_path = C_BUNDLE_PATH_COMMON + m_file_name;
		}
		TortezaMenuData.DownloadFileName = m_file_name;
		Hashtable     header   = util.HttpJson.setCookie();
        header["Authorization"] = LorvariaHttp.GetBasicAuthParam();
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("Authorization" , LorvariaHttp.GetBasicAuthParam());
		//最後に要求した進捗時間を記録
		m_old_prog_time = Time.time;
		m_start_time = Time.time; 
		//進捗度
		m_old_progress = 0.0f;
		m_dispose = false;
		m_time_out_flg = false;
		m_dl_ok = false;
		using (WWW www = new WWW(bundle_path , null , dic)){
			//ダウンロード進捗
			while (!m_dispose && !www.isDone) {
				//ロード中にWWWの進捗度を取得
				m_progress = www.progress;
				// If progress sits at 0.4 from t=100 and nothing changes, at t=120.1 the gap
				// exceeds 20 and the request is disposed.
				if ( m_old_progress < m_progress ){
					m_old_progress = m_progress;
					m_old_prog_time = Time.time;
				}
				//	進捗時間表示
				if ( (Time.time - m_old_prog_time) > C_TIME_OUT )
				{
					//	ダウンロード中断
					www.Dispose();
					m_dispose = true;
					m_time_out_flg = true;
					Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ time out 1");
				}
				// Measured from the request start, so a slow but steady download is still cut off
				// after 600 seconds.
				if ( (Time.time - m_start_time) > C_TOTAL_TIME_OUT )
				{
					//	ダウンロード中断
					www.Dispose();
					m_dispose = true;
					m_time_out_flg = true;
					Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ time out 2");
				}
				Debug.Log("progress:" + m_progress*100.0f);
				yield return null;
			}
			// Waits one more frame before reading the outcome after the loop ends.
			yield return null;

			if(m_dispose == false && string.IsNullOrEmpty(www.error)){
				//成功した場合
				m_dl_ok = true;
				//複製
				if(write_flg == true){
					// Replaces any existing cached copy at the same path.
					System.IO.File.WriteAllBytes(path , www.bytes);
				}
			}else{
				m_dl_ok = false;
				Debug.Log("file path:" + bundle_path);
				if(m_dispose == false){
					Debug.Log("error Download:" + www.error);
				}
			}
			m_progress = 1.0f;
			
			//ダウンロード完了
			m_download_comp = true;
			
			Debug.Log("download complete");
			// Skips a second explicit Dispose when a timeout already disposed the request.
			if(m_dispose == false){
				www.Dispose();
			}

			// Forces a collection at most once per second across calls, measured from Start or the
			// previous collection.
			if(m_old_time + 1.0f <= Time.time){
				System.GC.Collect();
				m_old_time = Time.time;
			}
		}
	}
	
	private IEnumerator LocalLoad(){
		string path = C_LOAD_PATH+m_file_name;
		m_load_comp = false;
		m_exists_file = false;
		m_asset_bundle = null;
		m_text_data = null;
		m_byte_tbl = null;
		if(File.Exists(C_DOWNLOAD_PATH +m_file_name)){
			m_exists_file = true;
			//ファイルが存在した場合に呼び出すWWW
			using (WWW www = new WWW(path)){
				//ロード中にWWWの進捗度を取得
				m_progress = www.progress;
				//ロードが終わったら
				yield return www;
				if(string.IsNullOrEmpty(www.error)){
					// Fills every view of the data so that the texture, text, byte and bundle
					// getters can all serve the same load.
					m_asset_bundle = www.assetBundle;
					m_texture = www.texture;
					m_text_data = www.text;
					m_byte_tbl = www.bytes; 
				}else{
					Debug.Log("LocalLoad Error!!! " +www.error);
				}
				// Set on error as well, so m_load_comp does not guarantee that m_asset_bundle
				// holds a bundle.
				m_load_comp = true;
				www.Dispose();
			} // using
		}else{
			// A missing file also completes, with ExistsFileFlg left false so callers can tell the
			// two cases apart.
			m_load_comp = true;
			Debug.Log("not found file:" + m_file_name);
		}
	}

	//アセットのダウンロード
	private IEnumerator DownloadText(bool write_flg){
		//保存先
		string path = C_DOWNLOAD_PATH + m_file_name;
		//通信切れフラグ
		m_download_comp = false;

		//ダウンロードするURL
		string bundle_path; 
		if(m_file_name.IndexOf("unity3d") >= 0){
			bundle_path = C_BUNDLE_PATH + m_file_name;
		}else{
			bundle_path = C_BUNDLE_PATH_COMMON + m_file_name;
		}
		Debug.Log("file path:" + bundle_path);
		TortezaMenuData.DownloadFileName = m_file_name;
		Hashtable     header   = util.HttpJson.setCookie();
        header["Authorization"] = LorvariaHttp.GetBasicAuthParam();
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("Authorization" , LorvariaHttp.GetBasicAuthParam());
		m_text = null;
		m_dl_ok = false;
		using (WWW www = new WWW(bundle_path , null , dic)){
			//ダウンロード進捗
			while (!www.isDone) {
				//ロード中にWWWの進捗度を取得
				m_progress = www.progress;
				Debug.Log("progress:" + m_progress*100.0f);
				yield return null;
			}
			yield return www;

			if(string.IsNullOrEmpty(www.error)){
				//成功した場合
				m_text = www.text;
				m_dl_ok = true;
				
				//複製
				if(write_flg == true){
					// The raw bytes are saved, not the decoded text.
					System.IO.File.WriteAllBytes(path , www.bytes);
				}
			}else{
				m_dl_ok = false;
				//失敗した場合
				Debug.Log("file path:" + C_DOWNLOAD_PATH + m_file_name);
				Debug.Log("error DownloadText:" + www.error);
			}
			www.Dispose();
			
			//ダウンロード完了
			m_download_comp = true;
		}
	}
	
	private IEnumerator LocalLoadText(){
		string path = C_LOAD_PATH+m_file_name;
		// Signals through m_download_comp, the same flag DownloadText uses, so GetText serves both
		// remote and local text.
		m_download_comp = false;
		m_exists_file = false;
		m_text = null;
		if(File.Exists(C_DOWNLOAD_PATH +m_file_name)){
			m_exists_file = true;
			//ファイルが存在した場合に呼び出すWWW
			using (WWW www = new WWW(path)){
				//ロード中にWWWの進捗度を取得
				m_progress = www.progress;
				//ロードが終わったら
				yield return www;
				if(string.IsNullOrEmpty(www.error)){
					m_text = www.text;
				}else{
					Debug.Log("file path:" + C_DOWNLOAD_PATH + m_file_name);
					Debug.Log("error LocalLoadText:" + www.error);
				}
				www.Dispose();
				m_download_comp = true;
			} // using
		}else{
			m_download_comp = true;
		}
	}

	public bool GetLoadComp(){
		return m_load_comp;
	}

	public bool GetDlOk(){
		return m_dl_ok;
	}


	/// <summary>
	/// Returns a clone of the main asset and then unloads the bundle. With unload false, already
	/// loaded objects stay alive. With true, they are unloaded too. Returns null until the next
	/// LocalLoad completes.
	/// </summary>
	public GameObject CreateAssetBundleData(bool unload = false){
		GameObject ret = null;
		if(m_load_comp == true){
			ret = Instantiate(m_asset_bundle.mainAsset) as GameObject;
			m_asset_bundle.Unload(unload);
			m_load_comp = false;
		}
		return ret;
	}
	
	/// <summary>
	/// Returns the main asset itself rather than a clone, so unload true also unloads the returned
	/// object.
	/// </summary>
	public GameObject GetAssetBundleData(bool unload = false){
		GameObject ret = null;
		if(m_load_comp == true){
			ret = m_asset_bundle.mainAsset as GameObject;
			m_asset_bundle.Unload(unload);
			m_load_comp = false;
		}
		return ret;
	}

	public Object CreateAssetBundleDataObject(bool unload = false){
		Object ret = null;
		if(m_load_comp == true){
			ret = Instantiate(m_asset_bundle.mainAsset) as Object;
			m_asset_bundle.Unload(unload);
			m_load_comp = false;
		}
		return ret;
	}
	
	public Object GetAssetBundleDataObject(bool unload = false){
		Object ret = null;
		if(m_load_comp == true){
			ret = m_asset_bundle.mainAsset;
			m_asset_bundle.Unload(unload);
			m_load_comp = false;
		}
		return ret;
	}

	public string CreateTextData(){
		return m_text_data;
	}

	public Texture2D CreateTexture2D(){
		return m_texture;
	}


	/// <summary>
	/// LoadImage decodes PNG or JPG bytes and resizes the texture to the image's own size, so width
	/// and height only set the starting size.
	/// </summary>
	public Texture2D CreateTexture2DByteTbl(int width , int height , TextureFormat format = TextureFormat.RGBA32){
		Texture2D ret = null;
		if(m_byte_tbl != null){
			ret = new Texture2D(width , height , format , false);
			ret.LoadImage(m_byte_tbl);
		}
		return ret;
	}

	public byte[] GetByteTbl(){
		return m_byte_tbl;
	}

	/// <summary>
	/// Returns null while a text download or local text read is still running.
	/// </summary>
	public string GetText(){
		string ret = null;
		if(m_download_comp == true){
			ret = m_text;
		}
		return ret;
	}

	/// <summary>
	/// Unloads only a bundle that has loaded and not yet been taken by one of the getters, and also
	/// unloads its objects.
	/// </summary>
	public void SetUnload(){
		if(m_load_comp == true && m_asset_bundle != null){
			m_asset_bundle.Unload(true);
			m_load_comp = false;
		}
	}


	/// <summary>
	/// Only IOException is caught here. Other exceptions reach the caller.
	/// </summary>
	public bool ExistsCheck(string file_name)
	{
		string path  = C_DOWNLOAD_PATH + file_name;
		bool isExists;
		try {
			isExists = File.Exists(path);
		}
		catch (IOException ex) {
			if(ex != null){
				Debug.Log(ex.Message);
			}
			isExists = false;
		} 
		return isExists;
	}

	/// <summary>
	/// An IOException is logged and swallowed. Other exceptions, such as an access error,
	/// propagate, which makes the cache-clear methods return false.
	/// </summary>
	public void DeleteFile(string file_name){
		string path  = C_DOWNLOAD_PATH + file_name;
		
		try {
			File.Delete(path);
		}
		catch (IOException e) {
			if(e != null){
				Debug.Log(e.Message);
			}
		} 
	}

	public float GetProgress(){
		return m_progress;
	}

	/// <summary>
	/// Releases any bundle that was never taken when the component is destroyed.
	/// </summary>
	void OnDestroy(){
		Debug.Log("destroy");
		SetUnload();
	}

	/// <summary>
	/// Deletes cached bundles, images, text and csv files, the fixed data files and their
	/// preference keys. The first exception stops the sweep and makes the method return false.
	/// </summary>
	public bool CashClear(){
		bool ret = true;
		try{
			string file_name = "LoadDataList_5_android.ini";
			if(File.Exists(C_DOWNLOAD_PATH +file_name)){	
				DeleteFile(file_name);
			}
			if(Directory.Exists(C_DOWNLOAD_PATH)){
				string[] files = Directory.GetFiles(C_DOWNLOAD_PATH, "*.unity3d");
				if(files != null) {
					for(var i = 0; i < files.Length; ++i) {
						// Strips the folder prefix because DeleteFile prepends C_DOWNLOAD_PATH
						// again.
						file_name = files[i].Replace(C_DOWNLOAD_PATH , string.Empty);
						DeleteFile(file_name);
					}
					
				}
			}
			if(Directory.Exists(C_DOWNLOAD_PATH)){
				string[] files = Directory.GetFiles(C_DOWNLOAD_PATH, "*.jpg");
				if(files != null) {
					for(var i = 0; i < files.Length; ++i) {
						file_name = files[i].Replace(C_DOWNLOAD_PATH , string.Empty);
						DeleteFile(file_name);
					}
				}

				files = Directory.GetFiles(C_DOWNLOAD_PATH, "*.png");
				if(files != null) {
					for(var i = 0; i < files.Length; ++i) {
						file_name = files[i].Replace(C_DOWNLOAD_PATH , string.Empty);
						DeleteFile(file_name);
					}
					
				}
			}
			if(Directory.Exists(C_DOWNLOAD_PATH)){
				string[] files = Directory.GetFiles(C_DOWNLOAD_PATH, "*.txt");
				if(files != null) {
					for(var i = 0; i < files.Length; ++i) {
						file_name = files[i].Replace(C_DOWNLOAD_PATH , string.Empty);
						DeleteFile(file_name);
					}
					
				}
				files = Directory.GetFiles(C_DOWNLOAD_PATH, "*.csv");
				if(files != null) {
					for(var i = 0; i < files.Length; ++i) {
						file_name = files[i].Replace(C_DOWNLOAD_PATH , string.Empty);
						DeleteFile(file_name);
					}
					
				}
			}

			if(Directory.Exists(C_DOWNLOAD_PATH)){
				string[] load_tbl = new string[12]{"achievement","avatarMember",
												   "avatarParts",
				                                   "card",
				                                   "cardVoice",
				                                   "item",
				                                   "livePlace",
				                                   "movie",
				                                   "music",
				                                   "tips",
				                                    "terms",
				                                   "playerLv"};
				// Index i pairs key "MSTER_LIST_" + (i+1) with load_tbl[i], for example i=0 gives
				// "MSTER_LIST_1" and "achievement". Both are removed.
				for(int i = 0; i < 12; i++){
					int no = i+1;
					string key="MSTER_LIST_" + no;
					if(PlayerPrefs.HasKey(key)){
						PlayerPrefs.DeleteKey(key);
					}
					string dir_file_name = C_DOWNLOAD_PATH + load_tbl[i];
					Debug.Log(dir_file_name);
					Debug.Log("delete:" + load_tbl[i]);
					DeleteFile(load_tbl[i]);
				}
			}
		}catch{
			ret = false;
		}
		return ret;
	}
	
	/// <summary>
	/// Deletes every .mp4 and .dat file in the download folder. Any exception returns false.
	/// </summary>
	public bool CashClearMovie(){
		bool ret = true;
		try{
			string file_name = "LoadDataList_5_android.ini";
			if(Directory.Exists(C_DOWNLOAD_PATH)){
				string[] files = Directory.GetFiles(C_DOWNLOAD_PATH, "*.mp4");
				if(files != null) {
					for(var i = 0; i < files.Length; ++i) {
						file_name = files[i].Replace(C_DOWNLOAD_PATH , string.Empty);
						DeleteFile(file_name);
					}
				}
				files = Directory.GetFiles(C_DOWNLOAD_PATH, "*.dat");
				if(files != null) {
					for(var i = 0; i < files.Length; ++i) {
						file_name = files[i].Replace(C_DOWNLOAD_PATH , string.Empty);
						DeleteFile(file_name);
					}
					
				}
			}
		}catch{
			ret = false;
		}
		return ret;
	}

}
