using System;
using System.Collections.Generic;
using UnityEngine;

namespace prironor.ae
{
	/// <summary>
	/// Ae state controller.
	/// </summary>
	public class BelvevexAEStateController : MonoBehaviour, prironor.state.ImtStateMachine
	{
		#region field.

		/// <summary>
		/// アタッチしたゲームオブジェクトにCmtAEControllerがついてればそれが初期.
		/// </summary>
		[SerializeField]
		protected List<BelvevexAEState> m_listState;

		/// <summary>
		/// 再生中のアニメーション.
		/// </summary>
		protected BelvevexAEState m_aeStateCurrent;

		/// <summary>
		/// 登録されているアニメーション.
		/// </summary>
		protected Dictionary<string, BelvevexAEState> m_dictState;

		/// <summary>
		/// プロパティを取得したかどうか.
		/// </summary>
		protected bool m_initialized;

		/// <summary>
		/// The m_init state identifier.
		/// </summary>
		[SerializeField]
		protected int m_initStateId;

		/// <summary>
		/// The m_current state identifier.
		/// </summary>
		[SerializeField]
		protected int m_currentStateId;
		#endregion // field.

		#region public.
		/// <summary>
		/// flag dictinray.
		/// </summary>
		protected Dictionary<string, bool> m_flagDict = new Dictionary<string, bool>();
		/// <summary>
		/// trigger dictinray.
		/// </summary>
		protected Dictionary<string, bool> m_triggerDict = new Dictionary<string, bool>();

		/// <summary>
		/// Gets the ae state current.
		/// </summary>
		/// <value>The ae state current.</value>
		public BelvevexAEState AEStateCurrent {
			get {
				return m_aeStateCurrent;
			}
		}

		/// <summary>
		/// Awake this instance.
		/// </summary>
		public void Awake ()
		{
			Init();
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		public void Update() {
			Run ();
		}

		/// <summary>
		/// 型変数を初期化する.
		/// </summary>
		public void Init()
		{
			if( m_initialized ) {
				return;
			}

			// 文字列でアクセスできるようにデータをセット.
			m_dictState = new Dictionary<string, BelvevexAEState>();
			// A state with an empty or duplicate name is keyed by its list index. For example, two
			// states named "Idle" at 0 and 2 get the keys "Idle" and "2".
			for (int i = 0; i < m_listState.Count; i++) {

				// ラベルなしの場合にはインデックス番号でアクセスできるようにしておく.
				string l = m_listState[i].Name;
				if (l == String.Empty || m_dictState.ContainsKey(l)) {
					l = i.ToString();
				}
				// Dictionary.Add throws ArgumentException if an earlier state's name already took
				// that index key.
				m_dictState.Add(l, m_listState[i]);

				// aeコンポーネントの初期化.
				m_listState[i].Init();
			}


			m_initialized = true;

			// 初期状態にする.
			m_currentStateId = m_initStateId;
			m_aeStateCurrent = GetState(m_initStateId);
		}

		/// <summary>
		/// Run this instance.
		/// </summary>
		public void Run()
		{
			// 状態の起動.
			if (m_aeStateCurrent != null) {
				// Transitions are checked once per Update after the state runs, so at most one
				// switch happens per frame.
				m_aeStateCurrent.Run ();

				// 状態遷移条件を満たしていた場合は次のステートへ移行.
				prironor.state.ImtState nextState = GetNextState ();
				if (nextState != null) {
					SwitchState (nextState);
				}
			}
		}

		/// <summary>
		/// Adds the state.
		/// </summary>
		/// <returns>The state.</returns>
		/// <param name="id">Identifier.</param>
		public BelvevexAEState AddState(int id) {
			// Init
			BelvevexAEState s = GetState (id);
			if(s == null) {
				s = new BelvevexAEState ();
				s.Id = id;
				s.Init ();
				// The new state is keyed by the list count before it is added, matching the index
				// keys from Init. This needs Init to have created m_dictState.
				m_dictState.Add(m_listState.Count.ToString(), s);
				m_listState.Add(s);
			}
			return s;
		}

		/// <summary>
		/// Switchs the state.
		/// </summary>
		/// <param name="state">State.</param>
		public void SwitchState(prironor.state.ImtState state) {
			SwitchState ((BelvevexAEState)state);
		}

		/// <summary>
		/// 状態を切り替える.
		/// 切り替え先の状態の初期化メソッドも呼んでいる.
		/// </summary>
		/// <param name="id">Identifier.</param>
		public void SwitchState(int id)
		{
			if (!m_initialized) {
				Init ();
			}
			BelvevexAEState aea = GetState (id);
			if (aea != null) {
				SwitchState (aea);
			}
		}

		/// <summary>
		/// Switchs the state index.
		/// </summary>
		/// <param name="idx">Index.</param>
		public void SwitchStateIdx(int idx)
		{
			if (idx < 0 || idx >= m_listState.Count) {
				return;
			}
			SwitchState (m_listState [idx]);
		}

		/// <summary>
		/// Switchs the state.
		/// </summary>
		/// <param name="state">State.</param>
		public void SwitchState(BelvevexAEState state)
		{
			// The old state ends before the new one starts. A controller shared by both is stopped
			// and hidden, then played again. Switching to the current state restarts it.
			if (m_aeStateCurrent != null) {
				m_aeStateCurrent.End ();
			}
			// 状態がセットされていればステートを初期化して切り替え終了.
			m_aeStateCurrent = state;
			// The state must be non-null. SwitchState(int) and SwitchStateIdx filter out missing
			// states.
			m_currentStateId = m_aeStateCurrent.Id;
			m_aeStateCurrent.Start ();
		}

		/// <summary>
		/// Nexts the state.
		/// </summary>
		public void NextState() {
			// Stateの配列からAEStateのインデックスを探す.
			int stateIdx = 0;
			// If the current state is not in the list, this picks the first state. After the last
			// state it wraps to index 0.
			for (int i = 0; i < m_listState.Count; i++) {
				if (m_listState [i] == m_aeStateCurrent) {
					stateIdx = i + 1;
					break;
				}
			}

			// インデックスでループさせる.
			if (stateIdx >= m_listState.Count) {
				stateIdx = 0;
			}

			SwitchState (m_listState[stateIdx]);
		}

		/// <summary>
		/// 状態を取得する.
		/// </summary>
		/// <returns>The state.</returns>
		/// <param name="id">Identifier.</param>
		public BelvevexAEState GetState(int id) {
			for (int i = 0; i < m_listState.Count; i++) {
				if (m_listState [i].Id == id) {
					return m_listState [i];
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the state at index.
		/// </summary>
		/// <returns>The state index.</returns>
		/// <param name="idx">Index.</param>
		public BelvevexAEState GetStateAtIdx(int idx) {

			if (m_listState.Count > idx && idx >= 0) {
				return m_listState [idx];
			}
			return null;
		}

		/// <summary>
		/// １つ目にtrueが返ってきた状態を適応する.
		/// </summary>
		/// <returns>The next state.</returns>
		public prironor.state.ImtState GetNextState()
		{
			if (m_aeStateCurrent != null) {
				for (int i = 0; i < m_aeStateCurrent.Transitions.Count; i++)
				{
					// Transitions are tried in list order and the first that passes wins. Later
					// ones are not checked in that frame.
					if( m_aeStateCurrent.Transitions[i].CheckConditions(m_aeStateCurrent, this) )
					{
						// A target Id with no matching state returns null, so no switch happens.
						return GetState(m_aeStateCurrent.Transitions[i].TargetStateId);
					} 
				} // for().
			}

			return null;
		} // function::GetNextState().

		/// <summary>
		/// Sets the pause.
		/// </summary>
		/// <param name="pause">If set to <c>true</c> pause.</param>
		public void SetPause(bool pause) {
			if (AEStateCurrent != null) {
				AEStateCurrent.SetPause (pause);
			}
		}

		/// <summary>
		/// 再生をとめる.
		/// </summary>
		public void EndAll() {
			// Every state is ended, not just the current one, and m_aeStateCurrent is left
			// unchanged.
			for(int i=0; i<m_listState.Count; i++) {
				m_listState [i].End ();
			}
		}

		/// <summary>
		/// 状態遷移のチェック用.
		/// </summary>
		/// <returns><c>true</c>, if flag was checked, <c>false</c> otherwise.</returns>
		/// <param name="flag">Flag.</param>
		public virtual bool CheckFlag(string flag) {
			// Nothing in this class removes a flag, so once set it passes every later check.
			if (m_flagDict.ContainsKey(flag)) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// 一定条件を満たしたらtrueになるトリガー.
		/// 状態遷移の許可がおりたらフラグを潰す.
		/// </summary>
		/// <returns><c>true</c>, if trigger was checked, <c>false</c> otherwise.</returns>
		/// <param name="trigger">Trigger.</param>
		public virtual bool CheckTrigger(string trigger) {
			// A trigger is consumed by the first check that finds it. A second check in the same
			// frame returns false.
			if (m_triggerDict.ContainsKey (trigger)) {
				m_triggerDict.Remove (trigger);
				return true;
			}
			return false;
		}

		/// <summary>
		/// フラグをセットする.
		/// </summary>
		/// <param name="flag">Flag.</param>
		public virtual void SetFlag(string flag) {
			// Setting a flag twice has no effect; only whether the key is present matters.
			if (!m_flagDict.ContainsKey (flag)) {
				m_flagDict.Add (flag, true);
			}
		}

		/// <summary>
		/// Sets the trigger.
		/// </summary>
		/// <param name="name">Name.</param>
		public virtual void SetTrigger(string name) {
			if (!m_triggerDict.ContainsKey (name)) {
				m_triggerDict.Add (name, true);
			}
		}
	    #endregion // public.

		/// <summary>
		/// デバック：次へボタンで再生.
		/// </summary>
		protected void DebugInput() {
			if( Input.GetKeyDown( KeyCode.Space ) ) {
				NextState();
			}
		}
	} // class BelvevexAEStateController.
} // namespace mt.ae.
