/*
 * Turns chart notes into colour-coded gameplay. AddNote merges runs of consecutive notes that
 * share a colour id into one CsyColorData band, padded 80 time units on each side. Run advances
 * each band through NONE, PLAYING, ACTIVE and DONE as playback time moves. While a band is ACTIVE
 * its id sits in ListActiveColorID, and the band's pooled sprites scroll with the notes.
 * OnColorButtonPress and OnColorButtonRelease keep m_colorPressed current, and NoteHit and
 * NoteRelease compare those flags against each note's colour. A colour mismatch can downgrade the
 * timing rating.
 */
using UnityEngine;
using System.Collections.Generic;
using prironor.ui;

namespace solvario.rhythm
{
    public class CsyNotePlayerRythm : BelvevexNotePlayerModule
    {
        /// <summary>
        /// Size basis for m_colorPressed; colour ids 1 to 6 index that array directly.
        /// </summary>
        protected const int MAX_COLORS = 6;
        /// <summary>
        /// A band stays on screen and keeps its sprites for this many time units after its TimeEnd
        /// before ColorEnd frees them.
        /// </summary>
        protected const int COLOR_END_TIME = 400;
        /// <summary>
        /// The note sprite offset counts 0 to 40 and then wraps back to 0.
        /// </summary>
        protected const int MAX_NOTE_SPRITE_OFFSET = 40;
        /// <summary>
        /// Widens each colour band before its first note starts and after its last note ends.
        /// </summary>
        protected const int NOTE_COLOR_MARGIN_TIME = 80;

        // Serialized fields
        [SerializeField]
        protected CsyColorSprite                m_pfbColorSprite = null;
        /// <summary>
        /// Pool capacity for band sprites, passed to CreatePool in Init.
        /// </summary>
        [SerializeField]
        protected int                           m_maxColorSprites = 0;
        /// <summary>
        /// One root per lane; ColorStart asks for lanes 0 and 1, so fewer than two roots only logs
        /// a warning for the missing lane.
        /// </summary>
        [SerializeField]
        protected Transform[]                   m_colorSpriteRootTransform = null;
        /// <summary>
        /// When true, notes are tinted with their colour and no band sprites are created.
        /// </summary>
        [SerializeField]
        protected bool                          m_coloredNotes = false;
        /// <summary>
        /// Resolved once in Init into m_noteRatingOnColorMismatch.
        /// </summary>
        [SerializeField]
        protected CsyNoteRating.eType           m_noteRatingTypeOnColorMismatch = CsyNoteRating.eType.MISS;
        /// <summary>
        /// When set, a hit rated MISS_HIT ends the note through NoteMissHit instead of scoring it.
        /// </summary>
        [SerializeField]
        protected bool                          m_endNoteOnColorMiss = true;
        

        // Members
        protected BelvevexObjectPool             m_poolColorSprite;
        /// <summary>
        /// Every band sprite currently allocated, so SetSongData can return all of them to the pool
        /// at once.
        /// </summary>
        protected List<CsyColorSprite>      m_listColorSprite;
        /// <summary>
        /// Bands in chart order, built by AddNote and walked by UpdateColors from m_colorIdx.
        /// </summary>
        protected List<CsyColorData>        m_listColorData = new List<CsyColorData>(128);
        /// <summary>
        /// Ids of bands in the ACTIVE state; the same id can appear more than once if two such
        /// bands overlap.
        /// </summary>
        protected List<int>                 m_listActiveColorID = new List<int>(4);
        /// <summary>
        /// Held state per colour button id, sized in Init.
        /// </summary>
        protected bool[]                    m_colorPressed;
        protected int                       m_noteDoneIdx = 0;
        protected int                       m_bpmIdx = 0;
        /// <summary>
        /// Index of the first band not yet counted as DONE; UpdateColors starts scanning here.
        /// </summary>
        protected int                       m_colorIdx = 0;
        protected CsyNoteRating m_noteRatingOnColorMismatch;

        /// <summary>
        /// Colour id of the previous note added; a change of id starts a new band.
        /// </summary>
        protected int prevColorId;
        /// <summary>
        /// The band currently being extended by AddNote, or null while notes have colour 0.
        /// </summary>
        protected CsyColorData m_lastColorData = null;
        
        public List<int> ListActiveColorID
        { 
            get { return m_listActiveColorID; }
            protected set { m_listActiveColorID = value; }
        }

        public override void Init(CsyGameSettings gameSettings)
        {
            base.Init(gameSettings);
            // The pool must exist before ColorCreateSprite allocates from it or SetSongData frees
            // into it.
            m_poolColorSprite = BelvevexObjectManager.CreatePool(m_pfbColorSprite, m_maxColorSprites);
            m_listColorSprite = new List<CsyColorSprite>(16);
            // MAX_COLORS + 4 gives 10 slots, so button ids 0 to 9 can be indexed without going out
            // of range.
            m_colorPressed = new bool[MAX_COLORS + 4];
            m_noteRatingOnColorMismatch = CsyNoteRating.GetRating(m_noteRatingTypeOnColorMismatch);
        }

        public override void SetSongData(CsySongData songData, bool isShort, float shortDuration)
        {
            // Set to -1, which no colour id equals, so the first note added always opens a band if
            // its colour is nonzero.
            prevColorId = -1;
            m_lastColorData = null;
            // Sprites go back to the pool before the list is cleared; clearing first would lose
            // track of them.
            for (int i = 0; i < m_listColorSprite.Count; i++)
                m_poolColorSprite.FreeObj(m_listColorSprite[i]);
            m_listColorSprite.Clear();
            m_listColorData.Clear();
            ListActiveColorID.Clear();
            m_colorIdx = 0;
            base.SetSongData(songData, isShort, shortDuration);
        }

        public override void AddNote(CsyNote note)
        {
            base.AddNote(note);
            var noteData = note.NoteData;
            // The remapping below works on the note's copy of the id, leaving NoteData unchanged.
            note.ColorId = noteData.ColorId;

            // Map ColorIds to used ones
            if (m_gameSettings.ColorCount == 2)
            {
                // With two colours, ids 3 and 6 collapse to 1 and ids 4 and 5 collapse to 2, so a
                // chart id 6 is played as colour 1.
                if (note.ColorId == 6 || note.ColorId == 3)
                    note.ColorId = 1;
                else if (note.ColorId == 5 || note.ColorId == 4)
                    note.ColorId = 2;
            }
            else if (m_gameSettings.ColorCount == 3)
            {
                // With three colours, ids 4, 5 and 6 fold onto 1, 2 and 3; ids 1 to 3 are
                // unchanged.
                if (note.ColorId == 4)
                    note.ColorId = 1;
                else if (note.ColorId == 5)
                    note.ColorId = 2;
                else if (note.ColorId == 6)
                    note.ColorId = 3;
            }


            // Bands merge consecutive notes of one colour. For example, colour 2 notes at
            // 1000–1200 and 1300–1500 form a single band running from 920 to 1580.
            if (note.ColorId != prevColorId)
            {
                // Colour 0 breaks the run and opens no band, so colours 2, 0, 2 produce two
                // separate bands.
                if (note.ColorId != 0)
                {
                    m_lastColorData = new CsyColorData();
                    m_lastColorData.TimeStart = (int)note.TimeStart - NOTE_COLOR_MARGIN_TIME;
                    m_lastColorData.ColorId = note.ColorId;                    
                    m_listColorData.Add(m_lastColorData);
                }
                else
                {
                    m_lastColorData = null;
                }

                prevColorId = note.ColorId;
            }

            if (m_lastColorData != null)
            {
                // Each note of the run pushes the band end outwards, so the band ends 80 after the
                // last note's end.
                m_lastColorData.TimeEnd = (int)note.TimeEnd + NOTE_COLOR_MARGIN_TIME;
            }
        }

        public override void Begin()
        {
            base.Begin();
            m_bpmIdx = 0;
            m_colorIdx = 0;
            m_noteDoneIdx = 0;

            // Every button is treated as released at start, so a press held over from an earlier
            // run does not carry over.
            for (int i = 0; i < m_colorPressed.Length; i++)
                m_colorPressed[i] = false;
        }
        
        public override void Run(float time)
        {
            SmoothTime(time);
            UpdateBPM();
            UpdateSpeed();
            // Colours are updated before notes, so ListActiveColorID is already current when
            // UpdateNotes runs.
            UpdateColors();
            UpdateNotes();
            UpdateEffects();

            if (m_noteDoneIndex >= m_listNote.Count)
            {
                m_bNotesFinished = true;
            }
        }

        public void OnColorButtonPress(int id)
        {
            // The id is used as an array index with no range check.
            m_colorPressed[id] = true;
        }
        
        public void OnColorButtonRelease(int id)
        {
            m_colorPressed[id] = false;
        }

        public override CsyNote OnPress(int lane)
        {
            return base.OnPress(lane);
        }
        
        public void SetColoredNotes(bool colored)
        {
            m_coloredNotes = colored;
        }

        protected override void NotePlay(CsyNote note)
        {
            note.Play();

            // Sprite offset
            float deltaBetweenNotes = note.TimeStart - m_timeLastNoteCreated;
            // A gap between this note's start and the previous note's end that measures 0.2 or
            // more in relative length resets the offset. Closer notes step it up by one, up to 40.
            if (TimeToRelLength(deltaBetweenNotes) >= 0.2f)
            {
                m_noteSpriteCurrentOffset = 0;
            }
            else
            {
                m_noteSpriteCurrentOffset++;

                // Wraparound
                if (m_noteSpriteCurrentOffset > MAX_NOTE_SPRITE_OFFSET)
                    m_noteSpriteCurrentOffset = 0;
            }


            // The second argument to CreateNote is 1 for LEFT scrolling and 0 for any other
            // direction.
            if (m_gameSettings.NoteDirection == CsyGameSettings.eNoteDirection.LEFT)
            {
                CreateNote(note, 1);
            }
            else
            {
                CreateNote(note, 0);
            }

            NoteUpdate(note);

            // Note colors
            if (m_coloredNotes)
            {
                var col = CsyNoteColor.GetNoteColor(note.ColorId).Color;
                // The colour is applied to the first sprite only.
                note.NoteSpriteList[0].SetColor(col);
            }
            else if (note.NoteSpriteList[0] != null)
            {
                note.NoteSpriteList[0].SetColor(Color.white);
            }
            
            // Recorded as the end time, so the next call measures the gap from the end of this
            // note.
            m_timeLastNoteCreated = note.TimeEnd;
        }

        protected void UpdateColors()
        {
            // Each frame starts at m_colorIdx, so bands that finished at the front of the list are
            // not scanned again.
            for (int i = m_colorIdx; i < m_listColorData.Count; i++)
            {
                var colorData = m_listColorData[i];
                switch (colorData.State)
                {
                    case CsyColorData.eState.NONE:
                        // A band starts PLAYING, and gets its sprites, once playback comes within
                        // m_noteStartTime of its start. It only starts if its end has not already
                        // passed.
                        if (m_playbackTime >= colorData.TimeStart - m_noteStartTime && m_playbackTime < colorData.TimeEnd)
                        {
                            ColorStart(colorData);
                        }
                        break;
                    case CsyColorData.eState.PLAYING:
                        ColorUpdate(colorData);
                        // Past TimeEnd + 400 the band finishes outright, whether it is PLAYING or
                        // ACTIVE.
                        if (m_playbackTime >= colorData.TimeEnd + COLOR_END_TIME)
                        {
                            ColorEnd(colorData);
                        }
                        else if (m_playbackTime >= colorData.TimeStart - 0 && m_playbackTime < colorData.TimeEnd)
                        {
                            ColorStartActive(colorData);
                        }
                        break;
                    case CsyColorData.eState.ACTIVE:
                        ColorUpdate(colorData);
                        if (m_playbackTime >= colorData.TimeEnd + COLOR_END_TIME)
                        {
                            ColorEnd(colorData);
                        }
                        else if (m_playbackTime >= colorData.TimeEnd + 0)
                        {
                            ColorEndActive(colorData);
                        }
                        break;
                    case CsyColorData.eState.DONE:
                        // The index moves only when the DONE band is the first one scanned, so it
                        // never skips an unfinished band.
                        if (m_colorIdx == i)
                            m_colorIdx++;
                        break;

                }
            }
        }

        protected override void NoteUpdate(CsyNote note)
        {
            var noteStartPos = 0f;
            var deltaStart = note.TimeEnd - m_playbackTime;
            // A missed or released note shrinks vertically over 166 time units after ReleaseTime.
            // For example, 83 units after release the scale is 0.5, and at 166 or later it is 0.
            float scaleVert = ( note.State == CsyNote.eState.MISS
                                || note.State == CsyNote.eState.RELEASED )
                                ? Mathf.Clamp( 1f - ( m_playbackTime - note.ReleaseTime ) / 166f, 0f, 1f )
                                : 1f;
            

            if (note.NoteSpriteList.Count < 1)
            {
                return;
            }

            // Position is measured from the note's end time, not its start.
            noteStartPos = TimeToLength(deltaStart);

            // The visible length is the remaining time to the end or the note's full duration,
            // whichever is smaller. It is kept within 0 to 10000 before it is converted to length.
            var deltaNote = Mathf.Min(deltaStart, note.TimeDelta);
            deltaNote = Mathf.Clamp(deltaNote, 0f, 10000f);

            deltaNote = TimeToLength(deltaNote);

            NoteSpriteUpdate(note, 1f, 1f, scaleVert, noteStartPos, deltaNote);
        }

        protected override void NoteHit(CsyNote note, float deltaTime, int lane)
        {
            // Mirar si el color presionado es igual al color de la nota
            bool colorIsDifferent = false;
            // A held button whose id is neither ColorId nor ColorId2 counts as a mismatch. An
            // unheld button whose id equals ColorId also counts as one.
            for (int i = 1; i <= 6; i++)
            {
                if (m_colorPressed[i])
                {
                    if (note.ColorId == i || note.ColorId2 == i)
                    {
                    }
                    else
                    {
                        colorIsDifferent = true;
                        break;
                    }
                }
                else if (note.ColorId == i || note.ColorId == i)
                {
                    colorIsDifferent = true;
                    break;
                }
            }

            // Calcular el rating
            CsyNoteRating rating = GetNoteRating(deltaTime);

            // Colores Diferentes
            if (colorIsDifferent && !m_bAutohit)
            {
                // Autohit keeps the timing rating even when the colours differ.
                rating = m_noteRatingOnColorMismatch;
            }


            // Calcular la localización de la nota
            note.Lane = lane;

            CsyNoteRating ratingOld = rating;
            // GetAdjustedNoteRating may change the rating; when it does, the unadjusted rating is
            // kept on the note as RatingOld.
            rating = GetAdjustedNoteRating(rating);

            if (ratingOld != rating)
            {
                note.RatingOld = ratingOld;
            }

            // ACTION notes ignore the computed rating. They are started if needed and then hit
            // with CsyNoteRating.NONE.
            if (note.NoteType.SuperType == CsyNoteType.eSuperType.ACTION)
            {
                if (!note.Started)
                {
                    NoteStart(note);
                }
                NoteHit(note, CsyNoteRating.NONE);
            }
            else if (rating == CsyNoteRating.MISS_HIT && m_endNoteOnColorMiss)
            {
                NoteMissHit(note);
            }
            else
            {
                NoteHit(note, rating);
            }
        }

        protected override void NoteRelease(CsyNote note, float deltaTime)
        {
            // MIRAR SI COLORES CORRECTOS !!!!
            bool colorIsDifferent = false;
            // Only the note's primary colour is checked on release, and colour 0 never counts as a
            // mismatch.
            if (note.ColorId > 0 && !m_colorPressed[note.ColorId])
            {
                colorIsDifferent = true;
            }
                


            // Calcular el rating
            CsyNoteRating rating = GetNoteRating(deltaTime);

            // Colores Diferentes
            if (colorIsDifferent && !m_bAutohit && CsyNoteRating.CalcRating(deltaTime) != CsyNoteRating.MISS)
            {
                // The mismatch rating replaces the timing rating only when timing alone would not
                // already be a MISS.
                rating = m_noteRatingOnColorMismatch;
            }

            CsyNoteRating ratingOld = rating;
            rating = GetAdjustedNoteRating(rating);

            if (ratingOld != rating)
            {
                note.RatingOld = ratingOld;
            }

            NoteRelease(note, rating);
        }

        protected override void NoteSpriteUpdate(CsyNote note, float scaleStart, float scaleEnd, float scaleVert, float deltaPos, float delta)
        {
            for (int d = 0; d < note.NoteSpriteList.Count; d++)
            {
                var noteSprite = note.NoteSpriteList[d];

                noteSprite.SetScaleVert(scaleVert);
                noteSprite.SetDelta(delta);

                // RIGHT scrolling mirrors the x position; all other directions use deltaPos as it
                // is. Only x changes, and y and z are kept.
                if (m_gameSettings.NoteDirection == CsyGameSettings.eNoteDirection.RIGHT)
                {
                    Vector3 posNote = noteSprite.Position;
                    noteSprite.Position = new Vector3(-deltaPos, posNote.y, posNote.z);
                }
                else
                {
                    Vector3 posNote = noteSprite.Position;
                    noteSprite.Position = new Vector3(deltaPos, posNote.y, posNote.z);
                }
            }
        }

        protected override void StartHoldEffect(CsyNote note)
        {
            // HOLD and ACTION notes share the hold effect, and RANGE notes use the range effect.
            // Any other GFX type plays nothing.
            if (note.NoteType.GFXType == CsyNoteType.eGFXType.HOLD)
            {
                m_aeEffectHold.Play();
            }
            else if (note.NoteType.GFXType == CsyNoteType.eGFXType.RANGE)
            {
                m_aeEffectRange.Play();
            }
            else if (note.NoteType.GFXType == CsyNoteType.eGFXType.ACTION)
            {
                m_aeEffectHold.Play();
            }
        }
        #region Colors
        #endregion

        protected void ColorStart(CsyColorData colorData)
        {
            // One sprite per lane, for lanes 0 and 1. The state becomes PLAYING even if no sprites
            // could be made.
            ColorCreateSprite(colorData, 0);
            ColorCreateSprite(colorData, 1);

            colorData.State = CsyColorData.eState.PLAYING;
        }

        protected void ColorCreateSprite(CsyColorData colorData, int lane)
        {
            if (lane > m_colorSpriteRootTransform.Length-1)
            {
                Debug.LogWarning("Not enought lanes for color");
                return;
            }

            // In coloured-note mode the band keeps no sprites, so ColorUpdate and ColorEnd find an
            // empty list.
            if(m_coloredNotes)
                return;

            var colorSprite = m_poolColorSprite.AllocObject<CsyColorSprite>();
            colorSprite.transform.parent = m_colorSpriteRootTransform[lane];
            // The sprite starts at the max offset and is moved into place by the first
            // ColorUpdate.
            Vector3 pos = m_vecMaxOffset;

            colorSprite.transform.localPosition = pos;
            colorSprite.transform.localScale = Vector3.one;

            // LEFT anchors bottom-left and flips the mesh horizontally. Other directions anchor
            // bottom-right with no flip.
            if (m_gameSettings.NoteDirection == CsyGameSettings.eNoteDirection.LEFT)
            {
                colorSprite.GetQuadRepeater().AnchorMesh = BelvevexQuadRepeater.eAnchor.BOTTOM_LEFT;
                colorSprite.GetQuadRepeater().InvertHorizontal = true;
            }
            else
            {
                colorSprite.GetQuadRepeater().AnchorMesh = BelvevexQuadRepeater.eAnchor.BOTTOM_RIGHT;
                colorSprite.GetQuadRepeater().InvertHorizontal = false;
            }

            var col = CsyNoteColor.GetNoteColor(colorData.ColorId);            
            colorSprite.SetColor(col.Color);

            colorSprite.SetLane(lane);

            // Registered in both lists: the band's list is used by ColorUpdate and ColorEnd, and
            // the global list by SetSongData cleanup.
            m_listColorSprite.Add(colorSprite);
            colorData.ColorSpriteList.Add(colorSprite);
        }

        protected void ColorStartActive(CsyColorData colorData)
        {
            colorData.State = CsyColorData.eState.ACTIVE;
            ListActiveColorID.Add(colorData.ColorId);
        }

        protected void ColorEndActive(CsyColorData colorData)
        {
            colorData.State = CsyColorData.eState.PLAYING;
            // Remove takes out only one matching entry, so an id added by an overlapping band
            // stays listed.
            ListActiveColorID.Remove(colorData.ColorId);
        }

        protected void ColorUpdate(CsyColorData colorData)
        {
            for (int y = 0; y < colorData.ColorSpriteList.Count; y++)
            {
                var cs = colorData.ColorSpriteList[y];

                // A null entry stops the update for the rest of this band's sprites as well.
                if (cs == null)
                {
                    return;
                }

                var deltaStart = colorData.TimeStart - m_playbackTime;
                // The end distance adds 400, so the sprite's tail keeps shrinking for 400 units
                // after TimeEnd, matching the point where ColorEnd fires.
                var deltaEnd = colorData.TimeEnd - m_playbackTime + COLOR_END_TIME;

                var pos = cs.transform.localPosition;


                // New color sprite behaviour
                deltaStart = Mathf.Clamp(deltaStart, -COLOR_END_TIME, m_noteStartTime);
                var dS = TimeToLength(deltaStart);

                // The x sign here is opposite to NoteSpriteUpdate: LEFT uses +dS, while there it
                // is RIGHT that negates.
                if (m_gameSettings.NoteDirection == CsyGameSettings.eNoteDirection.LEFT)
                {
                    cs.transform.localPosition = new Vector3(dS, pos.y, pos.z);
                }
                else
                {
                    cs.transform.localPosition = new Vector3(-dS, pos.y, pos.z);
                }

                // ContinueEnd sprite
                deltaEnd = Mathf.Clamp(deltaEnd, 0, 10000);
                var deltaNote = Mathf.Min(deltaEnd, colorData.TimeDelta);

                deltaNote = TimeToLength(deltaNote);
                cs.SetDelta(deltaNote);
            }
        }

        protected void ColorEnd(CsyColorData colorData)
        {
            bool wasActive = colorData.State == CsyColorData.eState.ACTIVE;
            colorData.State = CsyColorData.eState.DONE;

            for (int y = 0; y < colorData.ColorSpriteList.Count; y++)
            {
                m_poolColorSprite.FreeObj(colorData.ColorSpriteList[y]);
                m_listColorSprite.Remove(colorData.ColorSpriteList[y]);
            }

            // Removes the id only when the band went straight from ACTIVE to DONE without
            // ColorEndActive.
            if (wasActive)
                ListActiveColorID.Remove(colorData.ColorId);
        }
    }
}
