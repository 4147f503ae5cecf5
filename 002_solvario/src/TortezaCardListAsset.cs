/// <summary>
/// 共通画像リストの置き場. The card and avatar buffers and the lists loaded from bundles (music
/// titles, congnomens, movie thumbnails), shared by every screen.
/// </summary>
public static class TortezaCardListAsset {

	// 並び替え種類の数 (the sort dialog's sprites: normal ones first, then the selected ones)
	public enum eSortTypePosition {
		SortTypeMax = 12,
	}

	private static TortezaCardList	m_card_list;
	private static TortezaCardList	m_avatar_card_list;
	private static TortezaCardList	m_music_title_list;
	private static TortezaCardList	m_congnomen_list;
	private static TortezaCardList	m_movie_thumbnail_list;

	public static void SetCardList( TortezaCardList list ) {
		m_card_list = list;
	}
	public static TortezaCardList GetCardList() {
		return m_card_list;
	}
	public static void SetAvatarCardList( TortezaCardList list ) {
		m_avatar_card_list = list;
	}
	public static TortezaCardList GetAvatarCardList() {
		return m_avatar_card_list;
	}
	public static void SetMusicTitleList( TortezaCardList list ) {
		m_music_title_list = list;
	}
	public static TortezaCardList GetMusicTitleList() {
		return m_music_title_list;
	}
	public static void SetCongnomenList( TortezaCardList list ) {
		m_congnomen_list = list;
	}
	public static TortezaCardList GetCongnomenList() {
		return m_congnomen_list;
	}
	public static void SetMovieThumbnailList( TortezaCardList list ) {
		m_movie_thumbnail_list = list;
	}
	public static TortezaCardList GetMovieThumbnailList() {
		return m_movie_thumbnail_list;
	}
}

// TortezaCardFrip's "using dtCardList"
namespace dtCardList {
}
