/*
 * Schedules and cancels Android local notifications through a Java plugin object created in Awake
 * and kept in a static field; each call is skipped while that field is null.
 */
using UnityEngine;

public class TortezaPushCall : MonoBehaviour {
	//管理
	private static GameObject m_instance = null;

	//プラグイン処理
	private static AndroidJavaObject m_plugin = null;

	//初期設定
	void Awake(){
		Init();
	}

	void Init(){
		m_instance = this.gameObject;
		//プラグインの設定
		m_plugin = new AndroidJavaObject("com.elvilor.notify.LocalNotification");
	}
	
	// Update is called once per frame
	void Update () {
	}

	//タイマー、タイトル、メッセージ、主キー
	public void SetPush(int sec, string title, string message, int primary_key){

		if ( m_plugin != null ) {
			//現在時刻から追加する
			System.DateTime futureDate;
			// Builds the trigger time as Unix epoch milliseconds in UTC; for example, sec 60 gives
			// the current epoch milliseconds plus 60000.
			futureDate = System.DateTime.Now.AddSeconds(sec);

			//JAVAに送る時間を作る
			System.TimeSpan timeSpan = futureDate.ToUniversalTime() - new System.DateTime(
				1970, 1, 1, 0, 0, 0,
				System.DateTimeKind.Utc
				);

			m_plugin.Call( "sendNotification", message, title, message, (long)timeSpan.TotalMilliseconds, primary_key );
		}
	}

	//キャンセル
	public void PushCancel( int primary_key ){
		if ( m_plugin != null ) {
			m_plugin.Call( "cancelNotification", primary_key );
		}
	}

	//すべてキャンセル処理できれば、カエル
	public void PushAllCancel(){
		if ( m_plugin != null ) {
			//何キー送ってもいいらしい
			m_plugin.Call( "cancelNotification", 100 );
		}
	}
}
