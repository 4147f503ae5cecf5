namespace elreria
{
	public struct sFaceData
	{
		public TortezaModelManager.eFaceType	faceType;
		/// <summary>
		/// Time position of the face change in the motion.
		/// </summary>
		public float	fream;
	}

	/// <summary>
	/// Jagged table: each list entry holds one array of face changes.
	/// </summary>
	public struct sFaceDataArry
	{
		public sFaceData[] faceData;
	}

	public struct sFaceDataList
	{
		public sFaceDataArry[] faceDataArry;
	}

	//表情テーブルに設定できるUV設定の種類
	public enum eFaceTblType
	{
		defalt = 0,						//デフォルトのテーブル
		/// <summary>
		/// tblNum counts the table types; keep it last.
		/// </summary>
		tblNum							//表情テーブルの設定のリストの数
	}

	public enum eMotion
	{
		wait_lp,					//40～80秒感つかまって待機ループ
		run,						//走る
		walk,						//歩く
		skip,						//スキップ繰り返し
		handupr01_lp,				//手を上げて待機ループ
		banzai,						//バンザイ
		gakkari,					//ガッカリ
		gakkari_lp,					//ガッカリループ
		handupr02,					//手は上げるが指は左右に振る
		handuprlr,					//手を上げて左右に振る
		hakusyu_lp,					//拍手ループ
		yubisasi,					//指を指して待機ループ
		turn,						//ターン
		shachi,						//しゃちぽこぽこ繰り返し
		gattu,						//ガッツポーズ単発
		gattu_lp,					//ガッツポーズ待機ループ
		kime01,						//決めて待機PL1
		kime01_lp,					//決めて待機PL2
		pose01,						//ポーズ
		yobikake,					//語りかけ
		anthem01,					//校歌、ワンコーラス丸々
		anthem02,					//校歌、目線から下へ
		tripleseven,				//777
		bowling,					//ボーリング１球投げる子パック
		iikurashi,					//いい暮らしORポケット開拓中
		otomejuken_lp,				//乙女受験待機ループ
		oeoeo,						//オーエーオーエーオー繰り返し
		shutoiten,					//手刀回転
		nayami,						//難身
		nayami_lp,					//難身ループ
		utouto,						//相談
		mesamasi,					//メサマシ
		ikari,						//怒り
		akubi,						//欠伸
		peace,						//ピース単発
		peace_lp,					//ピース待機ループ
		unazuku,						//うなずく繰り返し
		yareyare,					//やれやれ→呆れて待機ループ
		wait_hasei01,				//待機はせい
		wait_hasei02,				//待機はせい２
		wink,						//ウインク
		enter,						//「ようさんいらっしゃいましたね」
		obj,							//オブジェ掴む
		sasibou,						//指差し棒
		penlight01,					//ペンライト振るPL1
		penlight02,					//ペンライト振るPL2
		penlight03,					//ペンライト振るPL3
		towel01,						//タオル投げ
		obj2,						//オブジェ掴む２段
		jitabata,					//地団駄
		rakka,						//落下
		tyakuti,						//着地
		avatar_gacha_gekiatu,		//ガチャ（激熱）
		avatar_gacha,				//ガチャ
		/// <summary>
		/// motion_num counts the motions; new motions go above it, because the order has to match
		/// the motion data.
		/// </summary>
		motion_num
	};

}
