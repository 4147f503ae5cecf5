/*
 * Parses a CSV text asset into a dictionary from clip type to clip record when the component
 * wakes, then plays clips by type as 2D sounds through a shared audio manager. Awake registers the
 * component as the static instance before Init runs, and OnDestroy clears it, so lookups work only
 * while the component is alive and initialised.
 */
using UnityEngine;

namespace solvario
{
	/// <summary> 
	/// サウンド系の処理を行うクラス
	/// </summary>
	public class CsyGameAudio : MonoBehaviour
	{
		public enum eClip
		{
			TAP,
			CLAP,
		}

		public class CsyAudioClip
		{
			public int ID { get; set; }
			public eClip Type { get; set; }
			public string Filename { get; set; }
			public AudioClip Clip {get; set;}
		}

		/// <summary>
		/// Falls back to searching the scene when no instance is registered, logging an error and
		/// returning null if none is found.
		/// </summary>
		CsyGameAudio Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = FindObjectOfType<CsyGameAudio>();
					if (s_instance == null)
					{
						Debug.LogError("Setup Game Audio in the scene");
					}
				}

				return s_instance;
			}
		}

		private void Awake()
		{
			s_instance = this;
			Init();
		}

		private void OnDestroy()
		{
			s_instance = null;
		}

		public void Play(eClip clip)
		{
			if (m_useSoundPool)
			{
			}
			else
			{
				AudioClip clipTmp = GetClip(clip);
				prironor.audio.BelvevexAudioManager.Play2D(clipTmp, false);
			}
		}

		/// <summary> クリップを取得 </summary>
		public AudioClip GetClip(eClip clip)
		{
			// The dictionary indexer throws KeyNotFoundException for a type that had no row in the
			// CSV.
			return m_dictAudio[clip].Clip;
		}

		/// <summary> 初期化 </summary>
		private void Init()
		{
			if (m_initialized)
			{
				return;
			}

			// CSV解析
			m_dictAudio = BelvevexCSVParser.ParseToDict<eClip, CsyAudioClip>(m_resourceFile.text,"Type");
			// Set only after parsing returns, so a parse that throws leaves Init free to run
			// again.
			m_initialized = true;
		}

		// 音ファイルの置き場所
		[SerializeField] protected TextAsset m_resourceFile = null;
		[SerializeField] protected string[] m_clipFilename = null;
		[SerializeField] protected AudioClip[] m_clip = null;

		/// <summary> 単一インスタンス </summary> 
		private static CsyGameAudio s_instance;

		/// <summary> SEプールを使うかどうか </summary>
		private bool m_useSoundPool = false;

		// 音楽ID対リソースファイルのDictionary、初期化済みかどうか
		private System.Collections.Generic.Dictionary<eClip, CsyAudioClip> m_dictAudio = new System.Collections.Generic.Dictionary<eClip, CsyAudioClip>();
		private bool m_initialized = false;
	}

}// solvario
