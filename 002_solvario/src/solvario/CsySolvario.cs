/*
 * Holds game-wide static state and constants: the current settings, live and result data and the
 * asset index, plus scene names and speed options. Init runs each static table setup once and sets
 * a frame rate target on mobile. SetupLiveData fills LiveData before a play and substitutes new
 * objects for missing parts.
 */
using UnityEngine;
using System.Collections.Generic;
using mt;
using prironor.res;
using solvario.penlight;

namespace solvario {
	public class CsySolvario
	{
		//! プロパティ
		public static CsyGameSettings	GameSettings		{ get; set; }
		public static CsyLivePlayerData LiveData            { get; set; }
		public static CsyResultData ResultData              { get; set; }
		public static BelvevexObjectIndex	AssetIndex			{ get; set; }
		
		//! 数値
		public const float MOVIE_FRAME_RATE	= 30;
		/// <summary>
		/// About 33.33 ms per movie frame at 30 frames per second.
		/// </summary>
		public const float FRAME_TO_MS		= 1000f / MOVIE_FRAME_RATE;
		
		//! シーン名
        public const string SCENE_NAME_LIVE     = "SceneSolvarioLivePlayer";
        public const string SCENE_NAME_RHYTHM   = "SceneSolvarioRhythmGame";
		public const string SCENE_NAME_RHYTHM_PORTRAIT   = "SceneSolvarioRhythmGame_portrait";
		/// <summary>
		/// The title and all three result scene names point at the same main menu scene.
		/// </summary>
		public const string SCENE_NAME_TITLE    = "SceneSolvarioMainMenu";
        public const string SCENE_NAME_CHARA_VIEW = "SceneSolvarioModelViewer";
        public const string SCENE_NAME_RESULT   = "SceneSolvarioMainMenu";
		public const string SCENE_NAME_RESULT_RHYTHM	= "SceneSolvarioMainMenu";
		public const string SCENE_NAME_RESULT_LIVE		= "SceneSolvarioMainMenu";
        public const string SCENE_NAME_LOADER   = "SceneSolvarioLoader";
	
		public const string PATH_TABLE_CALL		            = "Data/call_table";

		//! ゲーム機能の有効設定
		public const bool GAME_DAMAGE_ENABLED			= true;
		public const bool GAME_LEADER_SKILL_ENABLED		= true;
		public const bool GAME_CARD_SKILL_ENABLED		= true;

		//! オプションの表示速度
		protected static float[] s_optionSpeedFactor	= {
			1f,
			1.5f,
			2f,
		};

        // デフォルトのペンライトの色
        public static Color[] sPenlightDefaultColor = {
                BelvevexColor.HexColor(255,64,96,255),
                BelvevexColor.HexColor(0,191,255,255),
                BelvevexColor.HexColor(255,127,244,255),
                BelvevexColor.HexColor(181,76,255,255),
                BelvevexColor.HexColor(51,255,204,255),
                BelvevexColor.HexColor(255,255,102,255)
        };

		public static void Init()
		{
			// Repeated calls do nothing; s_initialized is set only at the end, so if a table setup
			// throws, a later call retries every step.
			if (s_initialized)
			{
				return;
			}

            // ペンライトパターンの初期化
            CsyPenlightCommand.Init();
            CsyPenlightStateAnim.Init();

            // 採点ランク
            CsyNoteRating.Init();
            // コンボ係数
            CsyComboFactor.Init();

			// 難易度調整表
			CsyDifficultyParams.Init();
			
			// 応援ジェムタイプテーブル
			CsyCall.Init();

            // ノート色
            CsyNoteColor.Init();

			// 演奏画面ノートシーケンステーブル
			CsyNoteType.Init();

			// ゲーム結果情報
			ResultData = new CsyResultData();

			// Only iPhone and Android get a 30 fps target; other platforms keep the engine
			// default.
			switch (Application.platform) {
				case RuntimePlatform.IPhonePlayer:
					Application.targetFrameRate = 30;
					break;
				case RuntimePlatform.Android:
					Application.targetFrameRate = 30;
					break;
				default:
					break;
			}


            s_initialized = true;
        }

        //! 再生情報の設定
        public static bool SetupLiveData(int movieId, eDifficulty diff)
        {
            // The movie and its sequence by id and difficulty; the rest keeps the values of new
            // ones, as the other form gives them.
            CsyMovieData movieData = new CsyMovieData();
            movieData.ID = movieId;
            CsySeqData seqData = new CsySeqData();
            seqData.MovieID = movieId;
            seqData.Difficulty = diff;
            return SetupLiveData(movieData, seqData, null);
        }

        //! 再生情報の設定
        public static bool SetupLiveData(CsyMovieData movieData, CsySeqData seqData, CsyDeck deck, CsyMission mission = null)
        {
            if (LiveData == null)
            {
                // LiveData is created once and reused, so each call overwrites its fields.
                LiveData = new CsyLivePlayerData();
            }

            if (movieData == null)
            {
                LiveData.MovieData = new CsyMovieData();
            }
            else
            {
                LiveData.MovieData      = movieData;
            }

            if (seqData == null)
            {
                LiveData.SeqData        = new CsySeqData();
            }
            else
            {
                LiveData.SeqData        = seqData;
            }

            // デバッグ用にデフォルトでデッキを作っておく
            if (deck != null)
            {
                LiveData.Deck           = deck;
            }
            else
            {
                LiveData.Deck           = new CsyDeck();
            }

            // The mission is stored as given, null included, while the other parts get new objects
            // when null.
            LiveData.Mission        = mission;
            // Every path returns true.
            return true;
        }

		public static void SetGameAssets(List<Object> listAssets)
		{
			// Replaces any previous index.
			AssetIndex = new BelvevexObjectIndex(listAssets);
			Debug.Log("Assets count: " + AssetIndex.ObjectDict.Count);
		}
		
        public static int GetOptionSpeedIndex(float speed)
        {
            for (int i = 0; i < s_optionSpeedFactor.Length; i++)
            {
                // Exact float match: 1.5f returns 1, while 1.25f matches nothing and returns 0,
                // the same as 1f.
                if (speed == s_optionSpeedFactor[i])
                {
                    return i;
                }
            }
            return 0;
        }
		
		
		/// <summary>
		/// Set only at the end of Init.
		/// </summary>
		protected static bool s_initialized = false;
	}
}
