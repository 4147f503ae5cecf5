using System;
using System.Collections.Generic;
using UnityEngine;

namespace prironor.state
{
    /// <summary>
    /// 상태 전이 정보
    /// </summary>
    [Serializable]
    public class BelvevexStateTransition
    {
        [SerializeField]
        protected int                                   m_targetStateId;        ///< 타겟 상태 아이디
        public List<BelvevexTransitionCondition>             m_conditionList;        ///< 전이조건 리스트
        /// <summary>
        /// 타겟 상태 아이디
        /// </summary>
        public int TargetStateId {
            get { return m_targetStateId; }
        }
        /// <summary>
        /// 전이 조건 확인
        /// </summary>
        /// <param name="state">상태 인스턴스</param>
        /// <param name="machine">상태 머신 인스턴스</param>
        /// <returns>True : 모든 조건 만족함</returns>
        public bool CheckConditions( ImtState state , ImtStateMachine machine )
        {
            // All conditions must hold. An empty list passes immediately, and a null list throws.
            for( int i = 0 ; i < m_conditionList.Count ; ++ i )
            {
                // Evaluation stops at the first failing condition; later ones are not checked.
                if( false == m_conditionList[ i ].CheckCondition( state , machine ) )
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// 전이 조건
    /// </summary>
    [Serializable]
    public class BelvevexTransitionCondition
    {
        /// <summary>
        /// 전이 조건 타입
        /// </summary>
        public enum eType
        {
            /// <summary>
            /// Only the field matching m_type is read; the others are ignored.
            /// </summary>
            END = 0 ,   ///< 상태종료 체크
            TIME ,      ///< 시간조건 체크 ( 유효 데이터 - time )
            FLAG ,      ///< 상태머신 플래그 체크 ( 유효 데이터 - flag )
            TRIGGER ,   ///< 상태머신 트리거 체크 ( 유효 데이터 - trigger )
        }

        [SerializeField]
        protected eType         m_type;             ///< 전이조건 타입
        [SerializeField]
        protected string        m_flagName;         ///< 플래그
        [SerializeField]
        protected string        m_triggerName;      ///< 트리거
        [SerializeField]
        protected float         m_time;             ///< 시간
        /// <summary>
        /// 전이조건 체크
        /// </summary>
        /// <param name="state">상태 인스턴스</param>
        /// <param name="machine">상태 머신 인스턴스</param>
        /// <returns>True : 조건 만족함</returns>
        public virtual bool CheckCondition( ImtState state , ImtStateMachine machine )
        {
            switch( m_type )
            {
                case eType.END :
                    return state.IsEnd();
                case eType.TIME :
                    // Inclusive comparison, so a time of 0 passes as soon as it is checked.
                    return state.TimeElapsed >= m_time;
                case eType.FLAG :
                    return machine.CheckFlag( m_flagName );
                case eType.TRIGGER :
                    return machine.CheckTrigger( m_triggerName );
            }

            // Any type value without a case never passes.
            return false;
        }
    }
}
