/*
 * A serializable container for what one live play uses: movie and sequence data, deck, mission,
 * play mode, penlight colors and background textures. Each property reads or writes its field, and
 * the constructor sets only the leader's penlight color.
 */
using UnityEngine;
using System.Collections.Generic;

namespace solvario
{
	[System.Serializable]
	public class CsyLivePlayerData
	{
		#region Field
		[SerializeField] protected CsyMovieData		m_movieData;
		[SerializeField] protected CsySeqData		m_seqData;
		[SerializeField] protected CsyDeck			m_deck;
		[SerializeField] protected CsyMission		m_mission;
		[SerializeField] protected ePlayMode		m_playMode;
		[SerializeField] protected Color			m_penlightColor;
		/// <summary>
		/// The constructor does not create this list, so it stays null until it is assigned or
		/// filled in by serialization.
		/// </summary>
		[SerializeField] protected List<Color>		m_penlightColorList;
		[SerializeField] protected Texture2D		m_backgroundTextureTop;
		[SerializeField] protected Texture2D		m_backgroundTextureMid;
		#endregion

		#region Method

		public CsyMovieData MovieData
		{
			get{ return m_movieData; }
			set{ m_movieData = value; }
		}
		public CsySeqData SeqData
		{
			get{ return m_seqData; }
			set{ m_seqData = value; }
		}
		public CsyDeck Deck
		{
			get{ return m_deck; }
			set{ m_deck = value; }
		}
		public CsyMission Mission
		{
			get { return m_mission; }
			set { m_mission = value; }
		}
		public ePlayMode PlayMode
		{
			get{ return m_playMode; }
			set{ m_playMode = value; }
		}
		public Color PenlightColorLeader
		{
			get { return m_penlightColor; }
			set { m_penlightColor = value; }
		}
		public List<Color> PenlightColorList
		{
			get { return m_penlightColorList; }
			set { m_penlightColorList = value; }
		}
		// Penlight AnimationBlock List
		public List<GameObject> PenlightAEList{ get; set; }

		public Texture2D BackgroundTexTop
		{
			get{ return m_backgroundTextureTop; }
			set{ m_backgroundTextureTop = value; }
		}
		public Texture2D BackgroundTexMid
		{
			get { return m_backgroundTextureMid; }
			set { m_backgroundTextureMid = value; }
		}

		public CsyLivePlayerData()
		{
			// The leader penlight starts as red; all other members keep their default values.
			PenlightColorLeader = Color.red;
		}
		#endregion

	}
}
