using UnityEngine;

namespace talvanex {
	public static class LanrarelTextTable {
		
		//== [ public static function ] ==============================
		public static string GetText( eTextTblYt no ){
			// The enum value is used directly as the array index, so the enum order must match
			// this table exactly.
			return m_text_tbl[( int ) no ];
		}
		public static string GetText( int no ){
			// No range check; an index outside the table throws.
			return m_text_tbl[ no ];
		}

		/// <summary>
		/// Entries are matched to eTextTblYt only by position; inserting or removing one shifts
		/// every later text.
		/// </summary>
		private static string[] m_text_tbl = new string[]{
			"春野ひかり",
			"月島りん",
			"水城あおい",
			"白石ももか",
			"花村みく",
			"高森まい",
			"所持",					//!< eTextTblYt.Own
			"合計魂",				//!< eTextTblYt.Mix
			"選択数",				//!< eTextTblYt.Pick
			"/",					//!< eTextTblYt.Slash
			"No.",					//!< eTextTblYt.No
			"限界突破　",			//!< eTextTblYt.MaxHp
			"Lv　",					//!< eTextTblYt.Lv
			"特技Lv　",				//!< eTextTblYt.SkillLv
			"HP　",					//!< eTextTblYt.HP
			"しゃちパワー　",		//!< eTextTblYt.SOLVARIO
			"アピール　",			//!< eTextTblYt.APPEAL
			"メンバー",				//!< eTextTblYt.Member
			"強化",					//!< eTextTblYt.Upgrade
			"限界",					//!< eTextTblYt.Limit
			"育成",					//!< eTextTblYt.Training
			"LvUpまで",				//!< eTextTblYt.LvUpNext
			"Lv ",					//!< eTextTblYt.LvCollon
			
			"エラー原因 データ不足",//!< eTextTblYt.DataShortage
			"リーダーとして使用中の推しメンが外されています",//!< eTextTblYt.ReaderRemove
			
			"エラー原因 状態不正",		//!< eTextTblYt.StateIrregularity
			"エラー",					//!< eTextTblYt.Error

			"イベントや特典でゲットした、\nシリアルコードを入力して\nプレゼントをもらおう！",		//!< eTextTblYt.SerialEnter

			"報酬をプレゼントボックスに送りました。",									//!< eTextTblYt.SerialSuccess

			"入力されたシリアルコードが無効です。\nシリアルコードが正しいか確認してください。",//!< eTextTblYt.SerialNoData
			"入力されたシリアルコードが無効です。\nこのシリアルコードは既に使用されています。",//!< eTextTblYt.SerialNotUse
			"入力されたシリアルコードが無効です。\nこのシリアルコードは使用回数を超えています。",//!< eTextTblYt.SerialOver
			"入力されたシリアルコードが無効です。\nこのシリアルコードは期限外です。",				//!< eTextTblYt.SerialExpired
			"入力されたシリアルコードが無効です。",														//!< eTextTblYt.SerialUnknown


			"報酬選択",									//!< eTextTblYt.AwardDecide

			"どのメンバーの報酬をもらいますか？",			//!< eTextTblYt.AwardDecideTitle

			"「",											//!< eTextTblYt.AwardPop01

			"」の報酬を受け取ります。\nよろしいですか？",	//!< eTextTblYt.AwardPop02

			"メンバーに参加できないタイプのカードです。",	//!< eTextTblYt.MemberNone
			
			"同じカードが既に参加しています。",				//!< eTextTblYt.MemberDuplication

			"デッキ名に使用できない\n文字が含まれています。\n別のデッキ名を設定してください。\n",
															//!< eTextTblYt.NameForPlayerNg
															
			"選択したカードをまとめてしゃちほ魂に変換します。\n得られるしゃちほ魂は",
															//!< eTextTblYt.ConvertToSachiho
															
			"です。\n本当によろしいですか？",				//!< eTextTblYt.ConvertToSachiho

			"♡",											//!< eTextTblYt.Heart

			"2以下のカード",								//!< eTextTblYt.CardRare2
			"枚",											//!< eTextTblYt.CardMai
			"をまとめてしゃちほ魂に変換します。\n",			//!< eTextTblYt.CardConvert
			"です。\n本当に変換してよろしいですか？",		//!< eTextTblYt.ConvertSure

			"を含む",						//!< eTextTblYt.CardRare3

			"3以上のレアカードが含まれています。\n本当に変換してよろしいですか？",
									//!< eTextTblYt.WarningRare
			
			"名前",					//!< eTextTblYt.Name
			"誕生日",				//!< eTextTblYt.Birthday
			"住んでいるところ",		//!< eTextTblYt.Cityname

			"あなたの名前を教えて！",				//!< eTextTblYt.WhatYourName
			"（後で変更できます）",					//!< eTextTblYt.LaterChange

			"あなたの誕生日を教えて！",				//!< eTextTblYt.WhatYourBirthday
			"年",					//!< eTextTblYt.Year
			"月",					//!< eTextTblYt.Month
			"日",					//!< eTextTblYt.Day


			"あなたの住んでいるところを教えて！",	//!< eTextTblYt.WhatYourCity

			"プレイヤー名に使用できない\n文字が含まれています。\n別のプレイヤー名を設定してください。\n",	//!< eTextTblYt.NgWord
								
			"名前が入力されていません。",			//!< eTextTblYt.NameNone
			"入力されていない項目があります。",		//!< eTextTblYt.ColumnNone
			"有効な日付ではありません。",			//!< eTextTblYt.ColumnWrongDate
			
			"獲得称号数",	//!< eTextTblYt.GetTitolCnt
			
			"リズムゲームのホールドボタンの位置を\nカスタマイズしますか？\n\nカスタマイズを終了する場合はメニューボタンを\n押してください。",
			//!< eTextTblYt.Customize

			"リズムゲームの\nホールドボタンの位置をリセットしますか？",
			//!< eTextTblYt.HoldReset

			"このカスタマイズでよろしいですか？",	//!< eTextTblYt.CustomizeAreYouOk

			"重なっているホールドボタンが有ります",	//!< eTextTblYt.WarningsOverlap

			"もう一度カスタマイズしますか？",			//!< eTextTblYt.RetryCustomize

			"以下のカードを使用して\n限界突破猛特訓を行います。\n",	//!< eTextTblYt.MaxHpEnhance

			"※使用したカードはなくなります。",						//!< eTextTblYt.CardDisappear

			"よろしいですか？",										//!< eTextTblYt.AreYouOK

			"使用するカードは成長しています。\n限界突破訓練に使用してもよろしいですか？",	//!< eTextTblYt.ExpEnhanceUseMission
			
			"以下のカードを使用して\n特技特訓を行います。\n",			//!< eTextTblYt.SkillEnhance
			
			"使用するカードは成長しています。\n特技訓練に使用してもよろしいですか？",
			
			"しゃちほ魂を使用して特技特訓を行います",	//!< eTextTblYt.SachihoDouryoku

			"しゃちほ魂\n",			//!< eTextTblYt.SachihoCollon
			
			" →　",					//!< eTextTblYt.Together

			"必要魂",				//!< eTextTblYt.NeedSachiho
			
			"特訓後魂",				//!< eTextTblYt.ConvertAfter
			
			"---------",			//!< eTextTblYt.TenTenTenTen

			"-------------------",	//!< eTextTblYt.LineLine

			"これでゲームを始めていいかな？\n\n\n",							//!< eTextTblYt.MatureCheck

			"推しメン以外はリーダーに設定できません。\n推しメンを変更するか推し増しをしてください。\n推しメンを変更しに行きますか？",
			
			"ガチャ引換券\n",		//!< eTextTblYt.GachaMaisuu
			"メンバーガチャ引換券\n",//!< eTextTblYt.MemberGachaMaisuu
			
			"が",					//!< eTextTblYt.NumExists
			"届きました。\n",		//!< eTextTblYt.Sent
			
			"しゃちほ小判",			//!< eTextTblYt.PresentCoin
			"しゃちほコイン",		//!< eTextTblYt.HoldCoin
			"の報酬ボイスが届きました。\n",		//!< eTextTblYt.GetPresentVoice

			"×",			//!< eTextTblYt.Batsu
			
			"を",			//!< eTextTblYt.WoReceive
			
			"受け取りました。",	//!< eTextTblYt.Jyou
			
			"カード",				//!< eTextTblYt.Card
			
			"カードBOXがいっぱいのため\n受け取れませんでした。",	//!< eTextTblYt.BoxFull

			"引けます",					//!< eTextTblYt.GachaOpen

			"貯まると",									//!< eTextTblYt.MeterFull

			"しゃちほ魂カード",							//!< eTextTblYt.SachihoCard

			"得られるしゃちほ魂は",							//!< eTextTblYt.GotSachihon

			"で",										//!< eTextTblYt.Darrow


			"【称号】",	//!< eTextTblYt.TitleTag
			"※その他の称号から変更できます。",	//!< eTextTblYt.ChangeTitle
			
			"変更した設定を有効にしますか？",//!< eTextTblYt.ChangeTitleSave

			"ランク",	//!< eTextTblYt.RankTitle
			"現在の経験値",	//!< eTextTblYt.NowExp
			"ランクアップまで",	//!< eTextTblYt.NextExp
			"ガチャ",	//!< eTextTblYt.Gacha
			"特技発動率１００％",	//!< eTextTblYt.SkillUp
			"ビンゴミッション\n難易度DOWN",	//!< eTextTblYt.BingoDown

			"<size=24>※お問い合わせの際に使用することがあります。</size>",	//!< eTextTblYt.NumberNote
			
		};
	}
}
