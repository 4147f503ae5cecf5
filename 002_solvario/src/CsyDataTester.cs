/*
 * When the scene starts, a coroutine parses each assigned subtitle text asset in turn and writes
 * progress lines to an on-screen Text console.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CsyDataTester : MonoBehaviour
{
	public TextAsset[]	m_songData;
	public TextAsset[]	m_subtitleData;
	public Text			m_textConsole;

	int					m_dataCount;
	void Start()
	{
		ConsoleClear();
		StartCoroutine( ParseSubs() );
	}

	// Update is called once per frame
	void Update()
	{
	}

	IEnumerator ParseSubs()
	{
		for( int i=0; i < m_subtitleData.Length; ++i )
		{
			ConsolePrint( "Parsing : " + m_subtitleData[i].name );
			BelvevexSubtitleData _subData = null;
			try
			{
				_subData = BelvevexSubtitleData.ParseSubs( m_subtitleData[i].text );
			}
			catch( System.Exception e )
			{
				ConsolePrint( "Error parsing : " + m_subtitleData[i].name + " " + e );
			}
			// An exception leaves _subData null, so both thrown errors and null results end here
			// and move on to the next asset.
			if( _subData == null )
			{
				Debug.LogWarning( "Failed to parse :" + m_subtitleData[i].name );
				ConsolePrint( "Failed to parse" );
				continue;
			}
			ConsolePrint( _subData.SubList.Count + " lines parsed" );
			// Waits one frame after each asset that parses.
			yield return false;
		}
		ConsolePrint( "Done Parsing" );
	}
	void ConsoleClear()
	{
		m_textConsole.text = string.Empty;
	}
	void ConsolePrint( string msg )
	{
		m_textConsole.text += msg + "\n";
	}

}
