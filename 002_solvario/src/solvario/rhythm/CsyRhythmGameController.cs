/*
 * Runs the rhythm mode on top of CsyGameControllerBase and passes colour button presses on to
 * CsyNotePlayerRythm. It keeps its own list of held button ids, which feeds the penlights and the
 * help hints. Each unpaused play frame it updates the touch hint, then the colour hints, then the
 * penlight colours. The colour hint step copies the note player's active colour ids into
 * m_listActiveColorID. The touch hint step reads that copy and m_colorHelpShow as left by the
 * previous frame. Button ids run from 1 to 6, while GUI button and push indices run from 0 to 5.
 */
using UnityEngine;
using System.Collections.Generic;
using prironor.ui;
using solvario.gui;
using solvario.penlight;
using solvario.display;
using GameDataEditor;


namespace solvario.rhythm
{
    public class CsyRhythmGameController : CsyGameControllerBase, ImtNoteEventListener
    {
        // Constants
        private const float TIME_COLOR_HELP_SHOW = 1.0f;

        // Serialized fields
        [SerializeField] protected CsyGUIPenlightGroup m_penlightGroup = null;

        // Members
        protected CsyNotePlayerRythm m_notePlayerRhythm;
        /// <summary>
        /// Set by UpdateColorHelp when any colour push hint is showing; it keeps the touch hint
        /// hidden.
        /// </summary>
        protected bool m_colorHelpShow = false;
        protected bool m_touchHelpShow = false;
        protected float m_timeSinceLastTouch;
        /// <summary>
        /// Held colour button ids, each listed once.
        /// </summary>
        protected List<int> m_listPressedButtonIdx = new List<int>(6);
        /// <summary>
        /// Copy of the note player's active colour ids, refreshed only when they change.
        /// </summary>
        protected List<int> m_listActiveColorID = new List<int>();
        /// <summary>
        /// Seconds since each button, by index 0 to 5, was last held.
        /// </summary>
        protected float[] m_timeColorBtnLastPressed = new float[ 6 ];
        protected static bool s_forceShowAllColorButtons = false;

        #region Accessors
        public bool ColorButtonsEnabled { get; set; }
        #endregion

        public override void Init()
        {
            if (m_initialized) { return; }

            base.Init();

            // The cast assumes the base controller's note player is the rhythm variant; every
            // colour call below goes through this field.
            m_notePlayerRhythm = (CsyNotePlayerRythm)m_notePlayer;

            ColorButtonsEnabled = true;
            // Coloured notes are switched on only when IconDesignRhythm equals 1.
            SetColorNotes(m_gameSettings.IconDesignRhythm == 1);
        }

        public override void Term()
        {
            if (!m_initialized) { return; }

            base.Term();
        }

        public override void Begin()
        {
            base.Begin();
            m_listPressedButtonIdx.Clear();
            m_colorHelpShow = false;
            // Set to exactly 3.0 so the touch hint needs one more frame of time before its "more
            // than 3 seconds" test passes.
            m_timeSinceLastTouch = 3.0f;

        }

        public override void SetPause(bool pause)
        {
            base.SetPause(pause);
            m_penlightGroup.SetPause(pause);
        }

        public void SetColorNotes(bool color)
        {
            m_gameSettings.ColorNote = color;
            m_notePlayerRhythm.SetColoredNotes(color);
        }

        public void SetScrollDir(CsyGameSettings.eNoteDirection dir)
        {
            // CsyNotePlayerRythm reads NoteDirection to choose sprite mirroring and anchors.
            m_gameSettings.NoteDirection = dir;
            Reset();
        }

        public void SetColorCount(int colorCount)
        {
            // CsyNotePlayerRythm.AddNote reads ColorCount to fold chart colour ids onto 2 or 3
            // colours.
            m_gameSettings.ColorCount = colorCount;
            Reset();
        }

        // Buttons
        #region Buttons
        public void OnButtonColorPress(int id)
        {
            // A repeated press does not add a duplicate, so one release always clears the id. The
            // note player is still told about every press.
            if (!m_listPressedButtonIdx.Contains(id))
            {
                m_listPressedButtonIdx.Add(id);
            }
            m_notePlayerRhythm.OnColorButtonPress(id);
        }

        public void OnButtonColorRelease(int id)
        {
            m_listPressedButtonIdx.Remove(id);
            m_notePlayerRhythm.OnColorButtonRelease(id);
        }

        public bool IsButtonColorPress( int id )
        {
            if ( !m_listPressedButtonIdx.Contains( id ) ) { return false; }
            return true;
        }
        #endregion
        
        protected override void SetNoteData(CsySongData songdata)
        {
            m_songData = songdata;
            (m_notePlayer as CsyNotePlayerRythm).SetSongData( m_songData, m_liveData.MovieData.IsShort, m_liveData.MovieData.ShortDuration );
            // Colour ids are calculated up to the short duration for short movies, and with 0
            // otherwise.
            if( LivePlayerData.MovieData.IsShort ) {
                m_songData.CalcColorIds(LivePlayerData.MovieData.ShortDuration);
            } else {
                m_songData.CalcColorIds(0);
            }

            // In tutorials, or when s_forceShowAllColorButtons is set, button visibility is left
            // as it is.
            if ( !m_gameSettings.IsTutorial && s_forceShowAllColorButtons == false ) {
                
                // Only buttons for colour ids the song uses stay visible; id i maps to GUI button
                // i-1.
                for ( int i = 1; i < 7; i++ ) {
                    if ( m_songData.ColorIds.Contains( i ) ) {
                         m_gui.GetButtonColor( i-1 ).SetVisible( true );
                    } else {
                         m_gui.GetButtonColor( i-1 ).SetVisible( false );
                    }
                }
            }
        }

        protected override void StateStartRun()
        {
            base.StateStartRun();
            // Penlights
            UpdatePenlightColors();
        }
        

        protected override void StatePlayStart()
        {
            base.StatePlayStart();
        }

        protected override void StatePlayRun()
        {
            base.StatePlayRun();

            // The base play state still runs while paused; only the hints and penlights stop
            // updating.
            if (m_pause)
            {
                return;
            }
            
            UpdateTouchHelp();
            UpdateColorHelp();
            UpdatePenlightColors();
        }

        protected override void StatePlayPadPress()
        {
            base.StatePlayPadPress();

            // The touch time is reset only while the pad is enabled and the game is not paused, so
            // a tap ignored here does not hide the touch hint.
            if ( !PadEnabled ) { return; }

            if (!m_pause)
            {
                SetTouchHelpShow(false);
                m_penlightGroup.Command(solvario.penlight.BelvevexGUIPenlight.eCommand.TAP);
                m_timeSinceLastTouch = 0;
            }
        }

        protected override void StatePlayPadRelease()
        {
            base.StatePlayPadRelease();

            if (!m_pause)
            {
                m_penlightGroup.Command(BelvevexGUIPenlight.eCommand.RELEASE);
                m_timeSinceLastTouch = 0;
            }
        }

        protected void UpdateTouchHelp()
        {
            m_timeSinceLastTouch += Time.deltaTime;

            // The touch hint appears when the pad has been untouched for over 3 seconds and is not
            // held down. It also needs no colour hint showing, a colour active, and at least one
            // colour button held.
            if ( m_timeSinceLastTouch > 3.0f
                 && m_gui.GetGUIPad().State != eUIButtonState.DOWN
                 && !m_colorHelpShow
                 && m_listActiveColorID.Count > 0
                 && m_listPressedButtonIdx.Count > 0 ) {
                    SetTouchHelpShow( true );
            } else {
                SetTouchHelpShow( false );
            }
        }

        protected void SetTouchHelpShow( bool show )
        {
            // Nothing happens unless the state actually changes.
            if ( m_touchHelpShow == show ) { return; }

            // When touch help is disabled, only showing is blocked; hiding still goes through.
            if ( !TouchHelpEnabled && show ) { return; }

            m_gui.SetTouchHelpShow( show );

            if ( m_gameSettings.IsLandscape )
            {
                // In landscape, showing the hint cuts the visible penlights to 1, and hiding it
                // restores 6.
                if ( show )
                {
                    m_penlightGroup.SetVisibleCount( 1 );
                }
                else
                {
                    m_penlightGroup.SetVisibleCount( 6 );
                }
            }

            m_touchHelpShow = show;
        }

        protected void UpdateColorHelp()
        {
            // Show button help for active colors
            List<int> activeColorId = m_notePlayerRhythm.ListActiveColorID;

          

            // Check if active color ids changed
            bool colorsChanged = true;
            
            // Lists are compared element by element, so the same ids in a different order count as
            // a change.
            if( m_listActiveColorID.Count == activeColorId.Count)
            {
                colorsChanged = false;

                // Compare
                for (int i = 0; i < m_listActiveColorID.Count; i++)
                {
                    if (m_listActiveColorID[i] != activeColorId[i])
                    {
                        colorsChanged = true;
                        break;
                    }
                }
                   
            }

            // Copy if changed
            if( colorsChanged)
            {
                m_listActiveColorID.Clear();

                for (int i = 0; i < activeColorId.Count; i++)
                {
                    m_listActiveColorID.Add(activeColorId[i]);
                }
            }

            m_colorHelpShow = false;

            for (int i = 0; i < 6; i++)
            {
                // Track time since button release
                if (m_listPressedButtonIdx.Contains(i + 1))
                {
                    // The timer resets while a button is held and grows while it is released.
                    m_timeColorBtnLastPressed[i] = 0;
                }
                else
                {
                    m_timeColorBtnLastPressed[i] += Time.deltaTime;
                }

                // Show help images when note pass
                var show = !m_listPressedButtonIdx.Contains(i + 1) && m_listActiveColorID.Contains(i + 1);

                // Show button help when you dont touch an active color for more than TIME_COLOR_HELP_SHOW
                show = show && (m_timeColorBtnLastPressed[i] > TIME_COLOR_HELP_SHOW) && TouchHelpEnabled;

                if (!show)
                {
                    if (m_gui.GetGUIPush(i).IsShowing)
                        m_gui.GetGUIPush(i).Hide();
                }
                else
                {
                    if (!m_gui.GetGUIPush(i).IsShowing)
                        m_gui.GetGUIPush(i).Show();

                    m_colorHelpShow = true;
                }
            }
        }

        protected void UpdatePenlightColors()
        {
            // Penlights are coloured from the held button ids, not from the active band colours.
            m_penlightGroup.UpdateColors(m_listPressedButtonIdx);
        }

        protected override void DebugInput()
        {
            base.DebugInput();

            // Debug keys: Q, A and Z send ids 1 to 3, and W, S and X send ids 4 to 6. Key down
            // presses the button and key up releases it.
            if (Input.GetKeyDown(KeyCode.Q)) { OnButtonColorPress( 1 ); }
            if (Input.GetKeyUp(KeyCode.Q)) { OnButtonColorRelease( 1 ); }
            if (Input.GetKeyDown(KeyCode.A)) { OnButtonColorPress( 2 ); }
            if (Input.GetKeyUp(KeyCode.A)) { OnButtonColorRelease( 2 ); }
            if (Input.GetKeyDown(KeyCode.Z)) { OnButtonColorPress( 3 ); }
            if (Input.GetKeyUp(KeyCode.Z)) { OnButtonColorRelease( 3 ); }
            if (Input.GetKeyDown(KeyCode.W)) { OnButtonColorPress( 4 ); }
            if (Input.GetKeyUp(KeyCode.W)) { OnButtonColorRelease( 4 ); }
            if (Input.GetKeyDown(KeyCode.S)) { OnButtonColorPress( 5 ); }
            if (Input.GetKeyUp(KeyCode.S)) { OnButtonColorRelease( 5 ); }
            if (Input.GetKeyDown(KeyCode.X)) { OnButtonColorPress( 6 ); }
            if (Input.GetKeyUp(KeyCode.X)) { OnButtonColorRelease( 6 ); }
        }
    }
}
