/*
 * Tracks one note during play. It wraps the start note data and, for long notes, separate end
 * data, together with a state, hit and release times and counts, ratings and a parallel
 * perfect-play state. When the end data has Type 0, the note counts as having no end: TimeEnd
 * falls back to the start time and TimeDelta is 0. Play arms the note, and Hit, Release, Miss,
 * MissHit, Start and Done move its state from there.
 */
using UnityEngine;
using System.Collections.Generic;

namespace solvario
{
	public class CsyNote
	{

		#region states

		public enum eState
		{
			NONE,
			PLAYING,
			HOLDING,
			HIT,
			MISS,
			RELEASED,
			DONE,
		}

		#endregion


		#region private variables

		protected eState	m_state				= eState.NONE;

		/// <summary>
		/// Advanced only by Play and the Perfect methods, separately from m_state.
		/// </summary>
		protected eState	m_statePerfect		= eState.NONE;

		protected CsyNoteData			m_noteData			= null;

		protected CsyNoteData		 	m_noteDataEnd		= null;

		protected CsyNoteType				m_noteTypeStart		= null;

		protected CsyNoteType 			m_noteTypeEnd		= null;

		protected List<CsyNoteSprite>	m_listNoteSprite	= null;


		protected float						m_hitTime			= 0f;

		protected float						m_releaseTime		= 0f;


		protected CsyNoteRating				m_rating			= CsyNoteRating.NONE;

		protected CsyNoteRating				m_ratingEnd			= CsyNoteRating.NONE;


		/// <summary>
		/// Stays -1 until Lane is assigned.
		/// </summary>
		protected int						m_lane				= -1;

		protected int						m_hitCount			= 0;

		protected int						m_releaseCount		= 0;

		#endregion


		#region constructer

		public CsyNote(CsyNoteData data)
		{
			m_noteData = data;
			// A single note uses the same data for start and end, so TimeEnd equals TimeStart.
			m_noteDataEnd = data;
			m_noteTypeStart = CsyNoteType.GetType(m_noteData.Type);
			m_noteTypeEnd = m_noteTypeStart;
			Init();
		}

		public CsyNote(CsyNoteData data, CsyNoteData dataEnd)
		{
			m_noteData = data;
			m_noteDataEnd = dataEnd;
			m_noteTypeStart = CsyNoteType.GetType(m_noteData.Type);
			m_noteTypeEnd = CsyNoteType.GetType(m_noteDataEnd.Type);
			Init();
		}

		#endregion


		#region local properties

		public eState State { get { return m_state; } }

		/// <summary>
		/// Gets the note data.
		/// </summary>
		/// <value>The note data.</value>
		public CsyNoteData NoteData { get { return NoteDataStart; } }

		public CsyNoteData NoteDataStart { get { return m_noteData; } private set { m_noteData = value; } }

		public CsyNoteData NoteDataEnd { get { return m_noteDataEnd; } private set { m_noteDataEnd = value; } }

		/// <summary>
		/// Gets the list note sprite.
		/// </summary>
		/// <value>The list note sprite.</value>
		public List<CsyNoteSprite> NoteSpriteList { get { return m_listNoteSprite; } }


		public CsyNoteRating Rating { get { return m_rating; } set { m_rating = value; } }

		public CsyNoteRating RatingBest { get; set; }

		public CsyNoteRating RatingEnd { get { return m_ratingEnd; } set { m_ratingEnd = value; } }

		public CsyNoteRating RatingOld { get; set; }

		public CsyNoteRating RatingOldEnd { get; set; }

		/// <summary>
		/// Hit timing.
		/// </summary>
		/// <value>The time start.</value>
		public float TimeStart { get { return m_noteData.Time; } }

		public float TimeEnd { get { return (m_noteDataEnd.Type == 0) ? m_noteData.Time : m_noteDataEnd.Time; } }

		/// <summary>
		/// For example, a start at 10.0 and an end of non-zero Type at 12.5 give 2.5.
		/// </summary>
		public float TimeDelta { get { return (m_noteDataEnd.Type == 0) ? 0f : m_noteDataEnd.Time - m_noteData.Time; } }

		public int ColorId { get; set; }

		public int ColorId2 { get; set; }


		public CsyNoteType NoteType { get { return m_noteTypeStart; } }

		public CsyNoteType NoteTypeEnd { get { return m_noteTypeEnd; } }


		public int Penlight { get { return NoteDataStart.Penlight; } }

		public solvario.penlight.BelvevexGUIPenlight.eCommand PenlightCommand { get { return NoteDataStart.PenlightCommand; } }


		public int Lane { get { return m_lane; } set { m_lane = value; } }

		/// <summary>
		/// Count how many hits were made on this note.
		/// </summary>
		/// <value>The hit count.</value>
		public int HitCount { get { return m_hitCount; } }

		public int ReleaseCount { get { return m_releaseCount; } }

		/// <summary>
		/// Hit result time.
		/// </summary>
		/// <value>The hit time.</value>
		public float HitTime { get { return m_hitTime; } }

		public float ReleaseTime { get { return m_releaseTime; } }

		/// <summary>
		/// 押してた時間の合計
		/// </summary>
		/// <value>The hold time.</value>
		public float HoldTime { get; set; }

		public float DragStartTime { get; set; }

		public float DragTime { get; set; }


		public bool Started { get; set; }

		public bool Dragging { get; set; }

		#endregion

		#region public methods

		/// <summary>
		/// Called from both constructors; calling it again discards any attached sprites.
		/// </summary>
		public void Init()
		{
			m_listNoteSprite = new List<CsyNoteSprite>(2);
		}

		/// <summary>
		/// Clears hit time, state, hit count and sprites. Release time and count, ratings, hold
		/// time and drag time are left as they were.
		/// </summary>
		public void Reset()
		{
			m_hitTime = 0f;
			m_state = eState.NONE;
			m_hitCount = 0;
			m_listNoteSprite.Clear();
		}

		public void AddNoteSprite(CsyNoteSprite note)
		{
			m_listNoteSprite.Add(note);
		}

		public void Play()
		{
			m_state = eState.PLAYING;
			m_statePerfect = eState.PLAYING;
			HoldTime = 0f;
			// Hit time stands at TimeEnd until Hit or MissHit overwrites it.
			m_hitTime = TimeEnd;
		}

		public void Miss(float time)
		{
			// Unlike MissHit, this keeps the hit time and records only the release time.
			m_state = eState.MISS;
			m_rating = CsyNoteRating.MISS;
			m_releaseTime = time;
		}

		public void MissHit(float time)
		{
			m_state = eState.MISS;
			m_rating = CsyNoteRating.MISS;
			m_hitTime = time;
			m_releaseTime = time;
		}

		public void Hit(float time)
		{
			m_hitTime = time;
			// Counts every hit, including re-hits of an action note that went back to PLAYING.
			m_hitCount++;
			// A note of more than one segment waits in HOLDING for Release; otherwise the note is
			// finished as HIT.
			if (this.NoteType.SegmentCount > 1)
			{
				m_state = eState.HOLDING;
			}
			else
			{
				m_state = eState.HIT;
			}
		}

		/// <summary>
		/// メロディ音符が指に触れた時通知
		/// </summary>
		/// <param name="time">Time.</param>
		public void Start(float time)
		{
			this.Started = true;
			// A DIRECTION note finishes as soon as it starts.
			if (this.NoteType.SuperType == CsyNoteType.eSuperType.DIRECTION)
			{
				Done();
			}
		}

		public void Release(float time)
		{
			// Adds the span since the last hit: a hit at 3.0 and a release at 4.2 add 1.2.
			this.HoldTime += time - this.HitTime;
			m_releaseTime = time;
			m_releaseCount++;
			if (this.NoteType.SuperType == CsyNoteType.eSuperType.ACTION)
			{
				// An ACTION note let go early returns to PLAYING so it can be hit again: with
				// TimeEnd 5.0, a release at 4.2 gives PLAYING and one at 5.1 gives RELEASED.
				if (m_releaseTime >= this.TimeEnd)
				{
					m_state = eState.RELEASED;
				}
				else
				{
					m_state = eState.PLAYING;
				}
			}
			else
			{
				m_state = eState.RELEASED;
			}
		}

		public void Done()
		{
			this.m_state = eState.DONE;
		}

		public void DragStart(float time)
		{
			this.Dragging = true;
			this.DragStartTime = time;
		}

		public void DragStop(float time)
		{
			this.Dragging = false;
			// Drag time accumulates across drag segments and is not reset by Reset or Play.
			this.DragTime += time - this.DragStartTime;
		}

		#region perfect

		public void PerfectHit()
		{
			// Mirrors Hit for the perfect state, except that a single-segment note goes straight
			// to DONE.
			if (this.NoteType.SegmentCount > 1)
			{
				m_statePerfect = eState.HOLDING;
			}
			else
			{
				m_statePerfect = eState.DONE;
			}
		}

		public void PerfectRelease()
		{
			m_statePerfect = eState.RELEASED;
		}

		public void PerfectDone()
		{
			m_statePerfect = eState.DONE;
		}

		#endregion

		#endregion

	}
}
