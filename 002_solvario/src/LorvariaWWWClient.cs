using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using util;

/// <summary>
/// WWWクライアント
/// </summary>
public class LorvariaWWWClient {

	/// <summary>通信終了時デリゲート</summary>
	public delegate void FinishedDelegate( WWW www );
	/// <summary>タイムアウト時デリゲート</summary>
	public delegate void DisposedDelegate();

	/// <summary>メソッド</summary>
	protected MonoBehaviour	mMonoBehaviour;
	/// <summary>URL</summary>
	protected string		mUrl;
	/// <summary>ハンドル</summary>
	protected WWW			mWww;
	/// <summary>Form</summary>
	protected WWWForm		mForm;
	/// <summary>タイムアウト時間</summary>
	protected float			mTimeout;
	/// <summary>最大再試行回数</summary>
	protected int mRetryMax;
	/// <summary>再試行回数</summary>
	protected int mRetryCount;
	/// <summary>成功時委任</summary>
	protected FinishedDelegate		mOnDone;
	/// <summary>失敗時委任</summary>
	protected FinishedDelegate		mOnFail;
	/// <summary>タイムアウト時委任</summary>
	protected DisposedDelegate		mOnDisposed;
	/// <summary>破棄済みフラグ</summary>
	protected bool mDisposed;

	/// <summary>最大リトライ回数</summary>
	public int RetryMax { get { return mRetryMax; } set { mRetryMax = value; } }

	/// <summary>リトライ回数</summary>
	public int RetryCount { get { return mRetryCount; } }

	/// <summary>タイムアウト時間を取得＆設定</summary>
	public float Timeout { get { return mTimeout; } set { mTimeout = value; }}
	
	/// <summary>成功時処理</summary>
	public FinishedDelegate OnDone { set { mOnDone = value; } }
	/// <summary>失敗時処理</summary>
	public FinishedDelegate OnFail { set { mOnFail = value; } }
	/// <summary>タイムアウト時処理</summary>
	public DisposedDelegate OnDisposed { set { mOnDisposed = value; } }
	
	/// <summary>
	/// Defaults are a 600-second timeout and at most two retries; the form starts empty.
	/// </summary>
	public LorvariaWWWClient(MonoBehaviour monoBehaviour){
		mMonoBehaviour = monoBehaviour;
		mForm = new WWWForm();
		mTimeout = 600.0f;
		mDisposed = false;
		mRetryMax=2;
		mRetryCount=0;
	}

	/// <summary>
	/// A new form is made only when the old one holds data, so fields added before the next request
	/// are not mixed with the last one's.
	/// </summary>
	public void Reset() {
		if (mForm.data.Length > 0) {
			mForm = new WWWForm();
		}
		mRetryCount=0;
	}

	/// <summary>
	/// フィールド追加.
	/// </summary>
	/// <param name="fieldName">フィールドのキー</param>
	/// <param name="value">値</param>
	public void AddField( string fieldName , string value )
	{
		mForm.AddField( fieldName , value );
		Debug.Log( "AddField " + fieldName );
	}

	/// <summary>
	/// フィールド追加.
	/// </summary>
	/// <param name="fieldName">フィールドのキー</param>
	/// <param name="value">値</param>
	public void AddField( string fieldName , int value )
	{
		mForm.AddField( fieldName , value );
		Debug.Log( "AddField " + fieldName + "=" + value );
	}
	/// <summary>
	/// フィールド追加.
	/// </summary>
	/// <param name="fieldName">フィールドのキー</param>
	/// <param name="value">値</param>
	public void AddField( string fieldName , long value )
	{
		// The value is sent as its decimal text, e.g. 12345678901 becomes "12345678901".
		string value_s = string.Empty+value;
		mForm.AddField( fieldName , value_s );
		Debug.Log( "AddField " + fieldName + "=" + value );
	}


	/// <summary>
	/// フィールド追加.
	/// </summary>
	/// <param name="fieldName">フィールドのキー</param>
	/// <param name="value">値</param>
	public void AddField( string fieldName , float value )
	{
		// The text comes from the current culture's float formatting, so a decimal separator may
		// differ by locale.
		string value_s = string.Empty+value;
		mForm.AddField( fieldName , value_s );
		Debug.Log("AddField "+fieldName+"="+value);
	}
	/// <summary>
	/// フィールド追加.
	/// </summary>
	/// <param name="fieldName">フィールドのキー</param>
	/// <param name="value">値</param>
	public void AddField( string fieldName , double value )
	{
		string value_s = string.Empty+value;
		mForm.AddField( fieldName , value_s );
		Debug.Log("AddField "+fieldName+"="+value);
	}

	/// <summary>
	/// フィールド追加.
	/// </summary>
	/// <param name="fieldName">フィールドのキー</param>
	/// <param name="value">値</param>
	public void AddField( string fieldName , int[] value )
	{
		// Each element goes out as a separate field under the same name; an empty array adds
		// nothing.
		foreach (int i in value ) {
			mForm.AddField( fieldName , i);
			Debug.Log( "AddField " + fieldName + "=" + i );
		}
	}
	/// <summary>
	/// フィールド追加.
	/// </summary>
	/// <param name="fieldName">フィールドのキー</param>
	/// <param name="value">値</param>
	public void AddField( string fieldName , long[] value )
	{
		foreach (long i in value ) {
			string i_s = string.Empty+i;
			mForm.AddField( fieldName , i_s );
			Debug.Log( "AddField " + fieldName + "=" + i);
		}
	}

	/// <summary>
	/// バイナリ情報追加.
	/// </summary>
	/// <param name="fieldName">フィールドのキー</param>
	/// <param name="contents">バイナリ情報</param>
	public void AddBinaryData( string fieldName , byte[] contents ) {
		mForm.AddBinaryData( fieldName, contents );
	}
	/// <summary>
	/// バイナリ情報追加.
	/// </summary>
	/// <param name="fieldName">フィールドのキー</param>
	/// <param name="contents">バイナリ情報</param>
	/// <param name="fileName">ファイル名</param>
	public void AddBinaryData( string fieldName , byte[] contents, string fileName ) {
		mForm.AddBinaryData( fieldName, contents , fileName );
	}
	/// <summary>
	/// バイナリ情報追加.
	/// </summary>
	/// <param name="fieldName">フィールドのキー</param>
	/// <param name="contents">バイナリ情報</param>
	/// <param name="fileName">ファイル名</param>
	/// <param name="mimeType">mimeType</param>
	public void AddBinaryData( string fieldName , byte[] contents, string fileName, string mimeType ) {
		mForm.AddBinaryData( fieldName, contents , fileName , mimeType );
	}
	
	/// <summary>
	/// リクエスト
	/// </summary>
	public void Request() {
		Debug.Log( "Request URL = " + mUrl );
		// The request runs on the given MonoBehaviour, so disabling or destroying it stops the
		// request and no callback fires.
		mMonoBehaviour.StartCoroutine( RequestCoroutine() );
	}

	/// <summary>
	/// リトライリクエスト
	/// </summary>
	public void RetryRequest() {
		// With RetryMax 2 the counter reaches 3 before this refuses, so up to three retries run
		// after the first request.
		if(mRetryMax<mRetryCount){
			Debug.Log("RetryMax Over");
			return;
		}
		Debug.Log( "RetryRequest URL = " + mUrl );
		mRetryCount = mRetryCount +1;
		mMonoBehaviour.StartCoroutine( RequestCoroutine() );
	}

	/// <summary>
	/// リソースの破棄
	/// </summary>
	public void Dispose() {
		// The flag keeps a timed-out handle from being disposed twice and tells RequestCoroutine
		// that the request was abandoned.
		if ( mWww != null && mDisposed == false ) {
			mWww.Dispose();
			mDisposed = true;
		}
	}

	/// <summary>
	/// リクエスト呼び出し
	/// </summary>
	/// <returns></returns>
	private IEnumerator RequestCoroutine() {
		// Waiting one frame lets the caller finish adding fields and callbacks in the same frame
		// before the form is read.
		yield return new WaitForEndOfFrame();
		// Cleared here so a client that timed out before can be retried.
		mDisposed = false;
		Hashtable header = HttpJson.setCookie();
		// With no form data the request goes out without a body, which WWW sends as a GET.
		if ( mForm.data.Length > 0 ) {
			var headerDict = HashtableToDictionary<string, string>(header);
			mWww = new WWW( mUrl , mForm.data ,headerDict);
		} else {
			var headerDict = HashtableToDictionary<string, string>(header);
			mWww = new WWW( mUrl , null , headerDict);
		}
		// This resumes when the response is done or the timeout disposed the handle, whichever
		// comes first.
		yield return mMonoBehaviour.StartCoroutine( CheckTimeout() );

		// On timeout only OnDisposed runs; OnDone and OnFail are skipped.
		if ( mDisposed ) {
			if ( mOnDisposed != null ) {
				mOnDisposed.Invoke();
			}
		} else {
			if ( string.IsNullOrEmpty( mWww.error ) ) {
				if ( mOnDone != null ) {
					mOnDone.Invoke( mWww );
				}
			} else {
				if ( mOnFail != null ) {
					mOnFail.Invoke( mWww );
				}
				Debug.Log( mWww.error );
			}
		}
	}
  
	/// <summary>
	/// リクエスト中のタイムアウト処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator CheckTimeout() {
		float startTime = Time.time;
		while ( !mDisposed && !mWww.isDone ) {
			// A timeout of zero or less never expires, so the request waits until WWW finishes.
			if ( mTimeout > 0 && Time.time - startTime >= mTimeout ) {
				Dispose();
				break;
			}
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// hashtable → Dictionary変換.
	/// </summary>
	/// <returns>The to dictionary.</returns>
	/// <param name="table">Table.</param>
	/// <typeparam name="K">The 1st type parameter.</typeparam>
	/// <typeparam name="V">The 2nd type parameter.</typeparam>
	private Dictionary<K, V> HashtableToDictionary<K, V>(Hashtable table)
	{
		// A null table gives null headers, so the request goes out with no extra headers.
		if(table==null){
			return null;
		}
		Dictionary<K,V> ret = new Dictionary<K, V>();
		foreach (DictionaryEntry kvp in table){
			// Every key and value must cast to K and V, and keys must be unique, or this throws.
			ret.Add((K) kvp.Key, (V)kvp.Value );
		}
		return ret;
	}
}
