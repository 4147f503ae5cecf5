using prironor.audio;

/// <summary>
/// メニューのオーディオチャンネル名.
/// The 2D channels of BelvevexAudioManager that the screens name: BGM, music and voice are its
/// fixed channels (C_BGM/C_MUSIC/C_VOICE_CHANNEL_ID); SE is the SE channel of
/// TortezaAudioClipTbl.ePlayer2D.
/// </summary>
public class TortezaAudioManager {
	// 2Dチャンネル
	public enum eAudio2DCh {
		SE		= TortezaAudioClipTbl.ePlayer2D.se,
		BGM		= BelvevexAudioManager.C_BGM_CHANNEL_ID,
		Music	= BelvevexAudioManager.C_MUSIC_CHANNEL_ID,
		Voice	= BelvevexAudioManager.C_VOICE_CHANNEL_ID,
	}

	// SEチャンネル
	public enum eChSE {
		Fev		= (int)eAudio2DCh.SE,		// フィーバー等の演出SE
		GameBGM	= (int)eAudio2DCh.BGM,		// BGM
	}

	// BGMの鳴るチャンネル
	public enum eBgmType {
		Music05	= (int)eAudio2DCh.Music,	// 楽曲試聴
		Music08	= (int)eAudio2DCh.BGM,		// BGM
	}

	// 種類 (IIsPlaying takes it without a cast)
	public static class eAudioCategory {
		public const int eAudioCategory_BGM = (int)eAudio2DCh.BGM;
	}
}
