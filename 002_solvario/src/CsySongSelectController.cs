/*
 * Drives the song-select screen as a state machine polled from Update. It waits for the movie
 * database and builds the song buttons, then fetches three CSV tables one at a time before letting
 * the player choose. A song click copies the movie into the shared live-player data and offers
 * difficulty buttons. A difficulty click loads the subtitle and note sequence from resources, or
 * requests them online. LOAD_SEQ then polls until both are present, publishes the data to
 * CsySolvario and loads the scene for the play mode.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using SimpleJSON;
using mt.util;
using solvario;
using solvario.penlight;


public class CsySongSelectController : MonoBehaviour, IsyGUISongSelectListener
{
	/// <summary>
	/// Must equal the length of m_asset_load_file_name_tbl; LOAD_ASSETTABLE stops when the index
	/// reaches it.
	/// </summary>
	protected const int m_asset_load_file_num = 3;


	[SerializeField] protected CsyGUISongSelect m_guiSongSelect;

	[SerializeField] protected CsyGUIDiffPanel m_guiDiffPanel;

	[SerializeField] protected CsyMovieDatabase m_movieDatabase;

	[SerializeField] protected BelvevexObjectIndexer m_titleTextureAssetIndexer;

	[SerializeField] protected BelvevexObjectIndexer m_noteDataLiveAssetIndexer;

	[SerializeField] protected BelvevexObjectIndexer m_noteDataRhythmAssetIndexer;

	[SerializeField] protected BelvevexObjectIndexer m_penlightAssetIndexer;

	[SerializeField] protected CsyLivePlayerData m_livePlayerData;

	[SerializeField] protected CsyGameSettings m_gameSettings;

	[SerializeField] protected ePlayMode m_playMode;

	[SerializeField] protected bool m_onlineData;

	[SerializeField] protected string m_seqDataUrl;

	[SerializeField] protected string m_subtitleUrl;


	protected string[] m_asset_load_file_name_tbl;

	/// <summary>
	/// Index of the table currently being fetched. OnDownloadAssetTable reads it to pick the
	/// parser, so it must not advance until that callback has run.
	/// </summary>
	protected int m_asset_load_no;

	/// <summary>
	/// Set before each table request and cleared only by a successful OnDownloadAssetTable. While
	/// it stays true, WAIT_ASSETTABLE does not move on.
	/// </summary>
	protected bool m_asset_loading;

	protected int m_movieId;

	protected CsyMovieData m_movieData;

	protected CsySeqData m_seqData;

	protected string m_csvMovieListRhythm;

	protected string m_csvMovieListLive;

	protected eState m_state;


	#region mono methods

	public void Start()
	{
		Init();
	}

#endregion


#region interface implementation

	public void Init()
	{
		CsySolvario.Init();

		m_movieDatabase.Init();

		Screen.orientation = ScreenOrientation.Portrait;

		m_guiSongSelect.SetListener(this);

		m_guiDiffPanel.ButtonClickEvent += OnButtonDiffClick;

		m_titleTextureAssetIndexer.Init();


		// These are the same objects later handed to CsySolvario.LiveData, so filling them here
		// fills the game's data.
		m_movieData = m_livePlayerData.MovieData;
		// Holding references rather than copies is why OnButtonSongClick copies into m_movieData
		// instead of replacing it.
		m_seqData = m_livePlayerData.SeqData;


		m_state = eState.WAIT_DATABASE;
		m_guiSongSelect.SetMessage("Loading movie data");
	}

	public void Update()
	{
		switch (m_state)
		{
		// Nothing is polled in LOAD_LIST, and OnToggleModeClick ignores clicks in this state.
		case eState.LOAD_LIST:
			break;

		case eState.WAIT_DATABASE:
			if (m_movieDatabase.DataInitialized)
			{
				SetupSongList();
				m_state = eState.LOAD_ASSETTABLE;

				// The slot order fixes which setter receives each file in OnDownloadAssetTable: 0
				// goes to the call table, 1 to the penlight animation table and 2 to the penlight
				// command table.
				m_asset_load_file_name_tbl = new string[m_asset_load_file_num];
				m_asset_load_file_name_tbl[0] = "call_table.csv";
				m_asset_load_file_name_tbl[1] = "penlight_state_anim.csv";
				m_asset_load_file_name_tbl[2] = "penlight_command.csv";
				m_asset_load_no = 0;
			}
			break;

		case eState.LOAD_ASSETTABLE:
			if (m_asset_load_no >= m_asset_load_file_num)
			{
				m_state = eState.WAIT_SELECT;
				m_guiSongSelect.AddMessage("Select song and difficulty");
				break;
			}

			// A copy in streaming assets is preferred and turned into URL form for the downloader;
			// otherwise the file is fetched from the asset loader's path.
			string file = BelvevexDataUtils.StreamingAssetsPath() + m_asset_load_file_name_tbl[m_asset_load_no];
			if (File.Exists(file))
			{
				file = BelvevexDataUtils.GetURLPath(file);
			}
			else
			{
				file = TortezaAssetLoader.GetLoadPath() + m_asset_load_file_name_tbl[m_asset_load_no];
			}
			// Only one table is in flight at a time. WAIT_ASSETTABLE bumps the index once the
			// callback clears the flag, so three successful loads reach index 3 and then
			// WAIT_SELECT.
			m_state = eState.WAIT_ASSETTABLE;
			m_asset_loading = true;
			BelvevexFileDownloader.Instance.Download(file, OnDownloadAssetTable);
			break;

		case eState.WAIT_ASSETTABLE:
			if (!m_asset_loading)
			{
				m_state = eState.LOAD_ASSETTABLE;
				m_asset_load_no++;
			}
			break;

		case eState.LOAD_SEQ:
			// Both values are nulled by the Download methods before each request. A failed
			// subtitle download leaves an empty string, so the game starts without subtitles. A
			// failed sequence download leaves NoteData null, so this state keeps waiting.
			if (m_seqData.NoteData != null && m_movieData.SubtitleString != null)
			{
				// すべてのデータロード完了
				// ゲーム画面に遷移
				SetupGame();
				StartGame();
				break;
			}
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// On error NoteData is left as it was, which in the online path is null.
	/// </summary>
	public void OnDownloadSeqData(WWW www)
	{
		if (www.error != null)
		{
			m_guiSongSelect.SetMessage("Error: " + m_seqData.ResourceFilename);
			Debug.Log("Error downloading : " + www.url);
		}
		else
		{
			Debug.Log("Download success : " + www.url);
			m_seqData.NoteData = www.text;
		}
	}

	/// <summary>
	/// On error the subtitle becomes an empty string rather than null, so LOAD_SEQ is not held up
	/// by missing subtitles.
	/// </summary>
	public void OnDownloadSubData(WWW www)
	{
		if (www.error != null)
		{
			m_guiSongSelect.SetMessage("Error: " + m_movieData.MovieFilename);
			Debug.Log("Error downloading : " + www.url);
			m_movieData.SubtitleString = string.Empty;
		}
		else
		{
			Debug.Log("Download success : " + www.url);
			m_movieData.SubtitleString = www.text;
		}
	}

	public void OnDownloadAssetTable(WWW www)
	{
		if (www.error != null)
		{
			m_guiSongSelect.SetMessage("Error: " + m_asset_load_file_name_tbl[m_asset_load_no]);
			Debug.Log("Error downloading : " + www.url);
		}
		else
		{
			// The case numbers are the slots of m_asset_load_file_name_tbl set in WAIT_DATABASE.
			switch (m_asset_load_no)
			{
			case 0:	//call
				CsyCall.SetCallTable(www.text);
				break;
			case 1:	//penlight anim
				CsyPenlightStateAnim.SetStateAnimTable(www.text);
				break;
			case 2:	//penlight command
				CsyPenlightCommand.SetCommandTable(www.text);
				break;
			}
			m_asset_loading = false;
			Debug.Log("Download success : " + www.url);
		}
	}


	public void OnButtonSongClick(int id)
	{
		m_movieId = id;
		CsyMovieData data = m_movieDatabase.GetMovie(id);
		// Copies into the shared object, so the selection reaches CsySolvario.LiveData in
		// SetupGame.
		CsyMovieData.Copy(data, m_movieData);

		m_guiDiffPanel.ClearButtons();

		// An intro movie gets one button with id 0 labelled with its name; other movies get
		// difficulty ids 0 to 3 named from CsyDifficultyParams. The button id becomes the
		// eDifficulty in OnButtonDiffClick.
		if (data.IntroMovie)
		{
			m_guiDiffPanel.AddButton(0, data.Name);
		}
		else
		{
			for (int i = 0; i < 4; i++)
			{
				m_guiDiffPanel.AddButton(i, CsyDifficultyParams.GetDiff(i).Name);
			}
		}
	}

	public void OnButtonDiffClick(int id)
	{
		m_seqData.Difficulty = (eDifficulty)id;

		// Both branches end in LOAD_SEQ, which waits for NoteData and SubtitleString to be
		// non-null.
		if (m_onlineData)
		{
			DownloadSubData();
			DownloadSeqData();
			m_state = eState.LOAD_SEQ;
		}
		else
		{
			LoadSubData();
			LoadSeqData();
			m_state = eState.LOAD_SEQ;
		}
	}

	public void OnToggleModeClick(int id)
	{
		if (m_state == eState.LOAD_LIST)
		{
			return;
		}

		// While the database is still loading, a click starts the online database download and
		// leaves the mode unchanged.
		if (m_state == eState.WAIT_DATABASE)
		{
			if (m_onlineData)
			{
				m_movieDatabase.DownloadStart();
			}
			return;
		}

		// Id 0 selects LIVE and any other id selects RHYTHM. The list is rebuilt for the new mode,
		// and the difficulty buttons are cleared because they belonged to the previous list.
		if (id == 0)
		{
			m_playMode = ePlayMode.LIVE;
		}
		else
		{
			m_playMode = ePlayMode.RHYTHM;
		}
		SetupSongList();
		m_guiDiffPanel.ClearButtons();
	}
#endregion


#region local methods

	/// <summary>
	/// First collects the IDs of movies enabled for the current mode, then creates one button per
	/// ID whose movie file is judged present. If the database returns null for an ID, the state is
	/// set back to WAIT_DATABASE and the remaining buttons are not added.
	/// </summary>
	protected void SetupSongList()
	{
		List<int> listKey = new List<int>();
		List<CsyMovieData> lsmovie = m_movieDatabase.GetMovieDataList();
		for (int i = 0; i < lsmovie.Count; i++)
		{
			if (m_playMode == ePlayMode.RHYTHM)
			{
				if (lsmovie[i].RhythmEnabled)
				{
					listKey.Add(lsmovie[i].ID);
				}
			}
			else
			{
				if (lsmovie[i].LiveEnabled)
				{
					listKey.Add(lsmovie[i].ID);
				}
			}
		}

		m_guiSongSelect.ClearSongButtons();

		for (int i = 0; i < listKey.Count; i++)
		{
			CsyMovieData data = m_movieDatabase.GetMovie(listKey[i]);
			if (data == null)
			{
				m_state = eState.WAIT_DATABASE;
				return;
			}
			bool bMovieFile = false;
			string movie_filename = data.MovieFilename;
			string url = string.Empty;
			// A file-existence check happens only on iOS. Android assumes the raw resource exists,
			// and every other platform treats the movie as present.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				url = BelvevexDataUtils.StreamingAssetsPath() + movie_filename + ".mp4";
				if (File.Exists(url))
				{
					bMovieFile = true;
				}
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				url = "android.resource://" + BelvevexDataUtils.GetPackageName() + "/raw/" + movie_filename;
				bMovieFile = true;
			}
			else
			{
				bMovieFile = true;
			}

			if (!bMovieFile)
			{
				m_guiSongSelect.AddMessage("Movie file not found : " + movie_filename);
				Debug.Log("Movie file not found : " + movie_filename);
			}
			else
			{
				if (data != null)
				{
					// The label joins Name and SubName with no separator.
					string movie_name = data.Name + data.SubName;
					m_guiSongSelect.AddSongButton(listKey[i], movie_name);
				}
				else
				{
					Debug.Log("ID not found: " + listKey[i]);
				}
			}
		}
	}

	protected void LoadSubData()
	{
		string id = m_movieData.MovieFilename;
		string name = string.Empty;
		string path = "SongSelect/subtitledata/";
		// For example, MovieFilename "abc" loads the resource "SongSelect/subtitledata/abc". If it
		// is not found, SubtitleString keeps whatever the copied movie data held.
		name = path + id;

		TextAsset asset = Resources.Load<TextAsset>(name);
		if (asset == null)
		{
			Debug.Log("Subtitle data not found: " + name);
		}
		else
		{
			Debug.Log("Subtitle data found: " + name);
			m_movieData.SubtitleString = asset.text;
		}
	}

	protected void LoadSeqData()
	{
		string path = "SongSelect/songdata/";
		Debug.Log("Use default filename");
		string name = GetSeqFilename();

		// Modes other than RHYTHM and LIVE assign no asset here, so NoteAsset keeps its previous
		// value.
		if (m_playMode == ePlayMode.RHYTHM)
		{
			m_seqData.NoteAsset = m_noteDataRhythmAssetIndexer.GetObject<TextAsset>(name);
		}
		else if (m_playMode == ePlayMode.LIVE)
		{
			m_seqData.NoteAsset = m_noteDataLiveAssetIndexer.GetObject<TextAsset>(name);
		}

		if (m_seqData.NoteAsset == null)
		{
			Debug.LogWarning("Song data not found: " + name);
			m_guiSongSelect.SetMessage("Song data not found : " + name);
		}
		else
		{
			Debug.Log("Song data found: " + name);
			m_seqData.NoteData = m_seqData.NoteAsset.text;
		}
	}

	private void DownloadSubData()
	{
		// Nulled first so that LOAD_SEQ waits for OnDownloadSubData.
		m_movieData.SubtitleString = null;
		string url = m_subtitleUrl + m_movieData.MovieFilename + ".csv";
		BelvevexFileDownloader.Instance.Download(url, OnDownloadSubData);
	}

	private void DownloadSeqData()
	{
		// Nulled first so that LOAD_SEQ waits for OnDownloadSeqData. The filename is stored for
		// the error message in that callback.
		m_seqData.NoteData = null;
		string name = GetSeqFilename() + ".txt";
		m_seqData.ResourceFilename = name;

		string url = m_seqDataUrl + name;
		BelvevexFileDownloader.Instance.Download(url, OnDownloadSeqData);
	}

	/// <summary>
	/// Intro movies use the bare movie filename. Others append the mode tag and the difficulty
	/// suffix, e.g. "abc" in RHYTHM with suffix S gives "abc_rhythm_S". An unknown difficulty adds
	/// an empty suffix.
	/// </summary>
	private string GetSeqFilename()
	{
		string name = m_movieData.MovieFilename;
		if (m_movieData.IntroMovie)
		{
		}
		else
		{
			if (m_playMode == ePlayMode.RHYTHM)
			{
				name += "_rhythm_";
			}
			else if (m_playMode == ePlayMode.LIVE)
			{
				name += "_live_";
			}

			name += CsyDifficultyParams.GetSuffix((int)m_seqData.Difficulty);
		}
		return name;
	}

	protected void SetupGame()
	{
		// From here on the game reads the same objects this screen filled.
		CsySolvario.LiveData = m_livePlayerData;
		CsySolvario.LiveData.SeqData.ParseSongData();
		CsySolvario.LiveData.MovieData.IsPaid = true;
		CsySolvario.LiveData.MovieData.LiveID = 1001;
		// The title texture number is the movie id divided by 1000, zero-padded to three digits:
		// id 12345 gives 12 and so "music_game_title_012".
		string name = "music_game_title_" + string.Format("{0:D3}", m_movieId / 1000);
		string path = "SongSelect/title_new/" + name;
		CsySolvario.LiveData.SeqData.TitleTextureName = m_titleTextureAssetIndexer.GetObject<Texture2D>(name);
		if (CsySolvario.LiveData.SeqData.TitleTextureName == null)
		{
			Debug.LogWarning("Title Texture not found : " + name);
		}

		CsySolvario.LiveData.Mission = new CsyMission();
		CsySolvario.GameSettings = m_gameSettings;

		List<string> pl = BelvevexPenlightModule.GetAssetList(m_seqData.SongData);
	}

	protected void StartGame()
	{
		// The scene follows the play mode. LIVE, VIEW and INTRO all load the live player in
		// portrait. RHYTHM uses the portrait scene when GUIPattern is 3 or more and the landscape
		// scene otherwise.
		m_state = eState.GAME_START;

		if (m_playMode == ePlayMode.LIVE)
		{
			Screen.orientation = ScreenOrientation.Portrait;
			BelvevexSceneLoader.LoadScene("SceneSolvarioLivePlayer");
		}
		else if (m_playMode == ePlayMode.RHYTHM)
		{
			if (m_gameSettings.GUIPattern >= 3)
			{
				Screen.orientation = ScreenOrientation.Portrait;
				BelvevexSceneLoader.LoadScene("SceneSolvarioRhythmGame_portrait");
			}
			else
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
				BelvevexSceneLoader.LoadScene("SceneSolvarioRhythmGame");
			}
		}
		else if (m_playMode == ePlayMode.VIEW)
		{
			Screen.orientation = ScreenOrientation.Portrait;
			BelvevexSceneLoader.LoadScene("SceneSolvarioLivePlayer");
		}
		else if (m_playMode == ePlayMode.INTRO)
		{
			Screen.orientation = ScreenOrientation.Portrait;
			BelvevexSceneLoader.LoadScene("SceneSolvarioLivePlayer");
		}
	}


#endregion


	protected enum eState
	{
		NONE,

		LOAD_LIST,
		WAIT_DATABASE,
		LOAD_ASSETTABLE,
		WAIT_ASSETTABLE,
		WAIT_SELECT,
		LOAD_SEQ,

		GAME_START,
	}

}
