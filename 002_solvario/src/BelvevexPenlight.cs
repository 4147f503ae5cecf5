/*
 * Drives one penlight model through exclusive states, each tied to an animation clip, particle
 * settings and a base rotation. Every public action, Reset included, goes through SwitchState.
 * SwitchState runs exit work for the old state, then entry work for the new one, and stores the
 * new state last. Update applies the base rotation each frame and sends finished timed states back
 * to WAIT. Init must run before any state change or SetPause, since those use the cached Animation
 * and the saved speed array that Init creates.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////
//排他的なステートマシン
public class BelvevexPenlight : MonoBehaviour
{
    //--------------------------------------------------
    //状態
    public enum eState
    {
        NONE,//初期状態。何もしない。
        WAIT,//待機
        TAP,//タップ
        TAP_RETURN,//タップから戻る
        CHARGE,//チャージ中
        CHARGE_MAX,//限界チャージ時
        JUMP,//タップジャンプ
        JUMP_CHARGE_LEFT,//チャージジャンプ(左向き)
        JUMP_CHARGE_RIGHT,//チャージジャンプ(右向き)
        JUMP_LEFT,//左向きジャンプ(スライド)
        JUMP_RIGHT,//右向きジャンプ(スライド)
        JUMP_HOLD,//ジャンプしてから静止
        JUMP_RETURN,//元に戻る
        LEFT,//左寄せ
        RIGHT,//右寄せ
        FREE,//特殊モーションのために開けておく

        NUM,
    }

    //タップ状態からある程度戻ったらアニメーション停止
    private static float sTapStopTime = 0.5f;
    //ジャンプチャージ中状態からジャンプ中に戻る時間
    private static float sJumpChargeStopEffectTime = 0.5f;

    //--------------------------------------------------
    //各動作
    [SerializeField]
    private GameObject m_modelRoot;//ペンライトの演出用集積オブジェクト
    [SerializeField]
    private GameObject m_transformRoot;//回転などのTransformを使用するオブジェクト
    [SerializeField]
    private GameObject m_renderer;//実際にレンダリングされるオブジェクト
    [SerializeField]
    private BelvevexTrail m_trail;
    [SerializeField]
    private ParticleSystem m_particleSystem;
    [SerializeField]
    private ParticleSystem m_particleCharge;


    [SerializeField]
    private string m_animWait;
    [SerializeField]
    private string m_animTap;
    [SerializeField]
    private string m_animCharge;
    [SerializeField]
    private string m_animJump;
    [SerializeField]
    private string m_animJumpStop;
    [SerializeField]
    private string m_animJumpReturn;
    [SerializeField]
    private string m_animJumpLeft;
    [SerializeField]
    private string m_animJumpRight;

    //--------------------------------------------------
    //状態
    [SerializeField]
    private eState m_state;
    private Animation m_animation;

    /// <summary>
    /// Particle emission rates: the normal rate is restored on leaving any jump state, and the jump
    /// rate is set on entering CHARGE_MAX.
    /// </summary>
    [SerializeField]
    private float m_trailEmissionRateNormal = 0.05f;
    [SerializeField]
    private float m_trailEmissionRateJump = 0.3f;

    //--------------------------------------------------
    //初期化フラグ
    private bool m_bInitialized = false;


    //--------------------------------------------------
    [SerializeField]
    private bool m_bPaused;

    [SerializeField]
    private bool m_bVisible;//起動時はOFF
    private AnimationClip m_animCurrent = null;
    /// <summary>
    /// Holds one saved speed per animation state, indexed in the Animation's enumeration order, so
    /// SetPause can restore speeds after freezing them at 0.
    /// </summary>
    private float[] m_currAnimSpeed = null;

    //--------------------------------------------------
    //振動とコントローラーからのズレ
    private float m_rotY = 0.0f;
    private float m_rotZ = 0.0f;
    private float m_tiltMax = 90.0f;
    /// <summary>
    /// Playback speed set on most clips when their state starts, so they run 1.3 times faster than
    /// authored.
    /// </summary>
    private float m_animMultiplier = 1.3f;

    //--------------------------------------------------
    //取得系
    public eState State { get { return m_state; } }
    public Animation Animation { get { return m_modelRoot.GetComponent<Animation>(); } }

    //--------------------------------------------------
    public void Awake()
    {
    }

    //--------------------------------------------------
    //初期化
    public void Init()
    {
        if (m_bInitialized == true)
        {
            return;
        }

        //Animator取得
        m_animation = m_modelRoot.GetComponent<Animation>();

        //アニメーション関係
        m_bInitialized = true;
        m_currAnimSpeed = new float[m_animation.GetClipCount()];
        for (int i = 0; i < m_animation.GetClipCount(); i++)
        {
            m_currAnimSpeed[i] = 1.0f;
        }
    }

    //--------------------------------------------------
    //リセット
    public void Reset()
    {
        // NONE entry samples the wait clip at frame 0 and then stops. After the old state's exit
        // work, the model rests in the first wait pose with nothing playing.
        SwitchState(eState.NONE);
    }

    //--------------------------------------------------
    //アップデート
    public void Update()
    {
        if (m_bPaused)
        {
            return;
        }

        UpdateRootRotation();

        switch (m_state)
        {
            case eState.WAIT:
                break;

            case eState.TAP:
                //早めにを止める
                if (m_animation[m_animTap].normalizedTime > sTapStopTime)
                {
                    m_animation.Stop(m_animTap);
                }
                break;


            //タップ時の振り
            case eState.TAP_RETURN:
                if (m_animation.IsPlaying(m_animTap) == false)
                {
                    SwitchState(eState.WAIT);
                }
                break;

            //チャージ時
            case eState.CHARGE:
                // CHARGE_MAX entry starts no clip and only raises trail emission. CHARGE's exit
                // step keeps the charge particles for this one transition, so the charge effect
                // carries on.
                if (m_animation.IsPlaying(m_animCharge) == false)
                {
                    //現仕様だとチャージから攻撃に移行しないので、
                    //同じアニメを継続して使用する。
                    SwitchState(eState.CHARGE_MAX);
                }
                    
                break;

            //ジャンプ
            case eState.JUMP:
                //現仕様だと上記は攻撃に移行しないので、
                //待機に戻す。
                if (m_animation.isPlaying == false)
                {
                    SwitchState(eState.WAIT);
                }
                break;

            //チャージジャンプ(左)
            case eState.JUMP_CHARGE_LEFT:
                //現仕様だとチャージからの攻撃は同アニメを継続して使用するので、
                //待機に戻す。
                if (m_animation.isPlaying == false)
                {
                    SwitchState(eState.WAIT);
                }
                    //攻撃時パーティクルを止める
                else if (m_animation[m_animJump].normalizedTime >= sJumpChargeStopEffectTime
                        && m_particleSystem != null)
                {
                    m_particleSystem.emissionRate = m_trailEmissionRateNormal;
                }
                break;

            //チャージジャンプ(右)
            case eState.JUMP_CHARGE_RIGHT:
                //現仕様だとチャージからの攻撃は同アニメを継続して使用するので、
                //待機に戻す。
                if (m_animation.isPlaying == false)
                {
                    SwitchState(eState.WAIT);
                }
                //攻撃時パーティクルを止める
                else if (m_animation[m_animJump].normalizedTime >= sJumpChargeStopEffectTime
                        && m_particleSystem != null)
                {
                    m_particleSystem.emissionRate = m_trailEmissionRateNormal;
                }
                break;

            //ジャンプ戻り
            case eState.JUMP_RETURN:
                // JUMP_RETURN, JUMP_LEFT and JUMP_RIGHT all wait for every clip to stop before
                // returning to WAIT.
                if (m_animation.isPlaying == false)
                {
                    SwitchState(eState.WAIT);
                }
                break;

            //左
            case eState.JUMP_LEFT:
                if (m_animation.isPlaying == false)
                {
                    SwitchState(eState.WAIT);
                }
                break;

            //右
            case eState.JUMP_RIGHT:
                if (m_animation.isPlaying == false)
                {
                    SwitchState(eState.WAIT);
                }
                break;

            // WAIT, CHARGE_MAX, JUMP_HOLD, LEFT, RIGHT, FREE and NONE have no per-frame work, so
            // JUMP_HOLD and CHARGE_MAX last until an outside call changes state.
            default:
                break;
        }
    }

    //--------------------------------------------------
    public void SetVisible(bool visible)
    {
        // Unity does not call Update on an inactive object, so hiding also stops rotation updates
        // and automatic state changes. Showing restarts in WAIT, and m_bVisible later decides
        // whether CHARGE shows its particles.
        m_bVisible = visible;
        gameObject.SetActive(visible);
        if (visible == true)
        {
            Wait();
        }
    }

    //--------------------------------------------------
    //色指定
    public void SetRandomColor()
    {
        var color = BelvevexRandom.FromArray(solvario.CsySolvario.sPenlightDefaultColor);
        SetColor(color);
    }

    //--------------------------------------------------
    public void SetColor(Color color)
    {
        //マテリアルを利用すると後々ライトに反映されなくなるので、
        //マテリアルプロパティで対応する。
        Mesh mesh = m_renderer.GetComponent<MeshFilter>().mesh;
        Color32[] colors = new Color32[mesh.vertexCount];
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = color;
        }
        mesh.colors32 = colors;

        //残光
        for (var i = 0; i < m_trail.colors.Length; ++i)
        {
            m_trail.colors[i] = color;
            // Alpha fades linearly along the trail: with 5 colors and alpha 1, the values are 1,
            // 0.75, 0.5, 0.25 and 0.
            m_trail.colors[i].a = color.a * (1 - ((float)i / (m_trail.colors.Length - 1)));
        }

        //パーティクル
        if (m_particleSystem != null)
        {
            m_particleSystem.startColor = color;
        }
        if (m_particleCharge != null)
        {
            m_particleCharge.startColor = color;
        }
    }
    //--------------------------------------------------
    public void SetPause(bool pause)
    {
        m_bPaused = pause;

        // Disabling the component and zeroing every speed both stop the clips; the saved speeds
        // bring them back on resume.
        m_animation.enabled = !pause;

        int i = 0;
        foreach (AnimationState anim in m_animation)
        {
            if (pause)
            {
                // Only a positive speed is saved, so pausing twice in a row does not overwrite the
                // stored speed with the 0 set by the first pause.
                if (anim.speed > 0.0f)
                {
                    m_currAnimSpeed[i] = anim.speed;
                }
                anim.speed = 0.0f;
            }
            else
            {
                anim.speed = m_currAnimSpeed[i];
            }
            i++;
        }
    }

    //--------------------------------------------------
    //待機
    public void Wait()
    {
        SwitchState(eState.WAIT);
    }

    //--------------------------------------------------
    //タップ動作開始
    public void Tap()
    {
        SwitchState(eState.TAP);
    }

    //--------------------------------------------------
    //チャージ動作開始
    public void Charge()
    {
        SwitchState(eState.CHARGE);
    }

    //--------------------------------------------------
    //リリース
    public void JumpHold()
    {
        SwitchState(eState.JUMP_HOLD);
    }

    //--------------------------------------------------
    //リリース
    public void Release(Vector3 vecSlide)
    {
        // Atan2 gives the drag direction in degrees from -180 to 180, with 0 pointing right and 90
        // up; for example, (10, 10) gives 45 and (-10, 10) gives 135.
        float angleSlide = Mathf.Atan2(vecSlide.y, vecSlide.x) * Mathf.Rad2Deg;

        //タップジャンプ中のリリース
        if (m_state == eState.TAP)
        {
            //ドラッグ中に発動
            if (vecSlide.sqrMagnitude > 50)
            {
                // For example, (10, 10) has a squared length of 200, which is over 50, and an
                // angle of 45, so it becomes JUMP_RIGHT. (5, 5) has a squared length of exactly 50
                // and returns to neutral. Because the bounds are strict, a purely horizontal drag
                // falls to the else branch.
                if (angleSlide > 0.0f && angleSlide < 90.0f)//右上をドラッグした場合右寄りのジャンプ
                {
                    SwitchState(eState.JUMP_RIGHT);
                }
                else if (angleSlide >= 90.0f && angleSlide < 180.0f)//左上をドラッグした場合左よりのジャンプ
                {
                    SwitchState(eState.JUMP_LEFT);
                }
                else//下方向のドラッグは無視
                {
                    //ニュートラルポジションに戻る
                    SwitchState(eState.TAP_RETURN);
                }
            }

            //約7ピクセル以下のドラッグはニュートラルに戻る
            else
            {
                //ニュートラルポジションに戻る
                SwitchState(eState.TAP_RETURN);
            }
        }

        //チャージ中(仕様的にCHARGEの時間を0にして一瞬で限界に移行してほしいとのこと)のリリース
        else if (m_state == eState.CHARGE || m_state == eState.CHARGE_MAX)
        {
            // There is no minimum drag length here, so every release from CHARGE or CHARGE_MAX
            // ends in a charge jump. A zero vector, a downward drag and a purely horizontal drag
            // all go left.
            if (angleSlide > 0.0f && angleSlide < 90.0f)//右上をドラッグした場合右寄りのジャンプ
            {
                SwitchState(eState.JUMP_CHARGE_RIGHT);
            }
            else if (angleSlide >= 90.0f && angleSlide < 180.0f)//左上をドラッグした場合左よりのジャンプ
            {
                SwitchState(eState.JUMP_CHARGE_LEFT);
            }
            else//下方向のドラッグも、左よりのチャージジャンプに落とし込む
            {
                SwitchState(eState.JUMP_CHARGE_LEFT);
            }
        }
        else if(m_state == eState.JUMP_HOLD)
        {
            SwitchState(eState.JUMP_RETURN);
        }
    }

    //--------------------------------------------------
    //ステートチェンジ
    public void SwitchState(eState state)
    {
        //ステート終了処理
        switch (m_state)
        {
            // Exit work reads m_state, which still holds the old state. There is no same-state
            // check, so switching to the current state runs its exit and entry steps again.
            case eState.WAIT: break;
            case eState.TAP: break;

            //チャージ中
            case eState.CHARGE:
                // Going from CHARGE to CHARGE_MAX keeps the charge particles running; any other
                // target stops, hides and clears them.
                if (m_particleCharge != null && state != eState.CHARGE_MAX)
                {
                    m_particleCharge.enableEmission = false;
                    m_particleCharge.gameObject.SetActive(false);
                    m_particleCharge.Clear();
                }
                break;

            case eState.CHARGE_MAX:
                if (m_particleCharge != null)
                {
                    m_particleCharge.enableEmission = false;
                    m_particleCharge.gameObject.SetActive(false);
                    m_particleCharge.Clear();
                }
                break;

            case eState.JUMP:
                // Every jump state's exit puts emission back to the normal rate, undoing the
                // raised rate carried over from CHARGE_MAX.
                if (m_particleSystem != null)
                {
                    m_particleSystem.emissionRate = m_trailEmissionRateNormal;
                }
                break;

            case eState.JUMP_CHARGE_LEFT:
                if (m_particleSystem != null)
                {
                    m_particleSystem.emissionRate = m_trailEmissionRateNormal;
                }
                break;

            case eState.JUMP_CHARGE_RIGHT:
                if (m_particleSystem != null)
                {
                    m_particleSystem.emissionRate = m_trailEmissionRateNormal;
                }
                // Only Y is reset here because only this state's entry turns the grip around Y.
                SetRotY(0.0f);//回転をリセット
                break;

            case eState.JUMP_HOLD:
                if (m_particleSystem != null)
                {
                    m_particleSystem.emissionRate = m_trailEmissionRateNormal;
                }
                break;

            case eState.JUMP_LEFT:
                if (m_particleSystem != null)
                {
                    m_particleSystem.emissionRate = m_trailEmissionRateNormal;
                }
                SetRotZ(0.0f);//回転をリセット
                break;

            case eState.JUMP_RIGHT:
                if (m_particleSystem != null)
                {
                    m_particleSystem.emissionRate = m_trailEmissionRateNormal;
                }
                SetRotY(0.0f);//回転をリセット
                SetRotZ(0.0f);//回転をリセット
                break;

            default:
                break;
        }

        //次のステート処理
        switch (state)
        {
            case eState.NONE:
                m_animation.Play(m_animWait);//アニメーションを掴まないと、CrossFadeQueuedでアニメが動かなくなる事がある。
                // Sampling at time 0 and then stopping leaves the model in the first wait pose
                // with no clip running.
                m_animation[m_animWait].time = 0.0f;
                m_animation.Sample();
                m_animation.Stop();
                break;

            //待機
            case eState.WAIT:
                // Restores the tap clip to normal speed after TAP and TAP_RETURN ran it at the
                // faster speed; CrossFade uses its default fade length.
                m_animation[m_animTap].speed = 1.0f;
                m_animation.CrossFade(m_animWait);
                break;

            //タップ
            case eState.TAP:
                // Rewinds so each tap swings from the start at the faster speed.
                m_animation[m_animTap].time = 0.0f;
                m_animation[m_animTap].speed = m_animMultiplier;
                m_animation.Play(m_animTap);
                break;

            //タップから戻る
            case eState.TAP_RETURN:
                // If the clip is still running because release came before 0.5, it simply plays
                // on. Otherwise TAP has stopped it, and it restarts from the halfway point.
                if (m_animation.IsPlaying(m_animTap) == false)
                {
                    m_animation[m_animTap].normalizedTime = sTapStopTime;
                    m_animation[m_animTap].speed = m_animMultiplier;
                    m_animation.Play(m_animTap);
                }
                break;

            //チャージ
            case eState.CHARGE:
                m_animation[m_animCharge].speed = m_animMultiplier;
                m_animation.CrossFade(m_animCharge, 0.01f);

                // Charge particles turn on only while the penlight is visible, and their object is
                // made active only if this penlight's own object is active.
                if (m_particleCharge != null
                &&  m_bVisible == true)
                {
                    m_particleCharge.enableEmission = true;
                    m_particleCharge.gameObject.SetActive(gameObject.activeSelf);
                }
                break;

            //限界チャージ
            case eState.CHARGE_MAX:
                //残光に変化をつける
                if (m_particleSystem != null)
                {
                    // Raises trail emission from 0.05 to 0.3 with the default values; it stays
                    // raised into the charge jump that follows.
                    m_particleSystem.emissionRate = m_trailEmissionRateJump;
                }
                break;

            //ジャンプ(無転移は0.01)
            case eState.JUMP:
                // Plain and charge jumps share the jump clip; the 0.01 s fade makes the switch
                // almost instant.
                m_animation[m_animJump].speed = m_animMultiplier;
                m_animation.CrossFade(m_animJump, 0.01f);
                break;

            //チャージジャンプ(左)
            case eState.JUMP_CHARGE_LEFT:
                m_animation[m_animJump].speed = m_animMultiplier;
                m_animation.CrossFade(m_animJump, 0.01f);
                break;

            //チャージジャンプ(右)
            case eState.JUMP_CHARGE_RIGHT:
                m_animation[m_animJump].speed = m_animMultiplier;
                m_animation.CrossFade(m_animJump, 0.01f);
                SetRotY(60.0f);//ジャンプ先に向けてグリップを回転
                break;

            //左
            case eState.JUMP_LEFT:
                m_animation[m_animJumpLeft].speed = m_animMultiplier;
                m_animation.Play(m_animJumpLeft);
                // These Z angles remain until the state's exit step resets them, but SetVecDrag
                // writes the same field and can override them in the meantime.
                SetRotZ(-10.0f);//ジャンプ先に向けてグリップを回転
                break;

            //右
            case eState.JUMP_RIGHT:
                m_animation[m_animJumpRight].speed = m_animMultiplier;
                m_animation.Play(m_animJumpRight);
                SetRotZ(10.0f);//ジャンプ先に向けてグリップを回転
                break;

            //停止
            case eState.JUMP_HOLD:
                // No per-frame check leaves this state, so the penlight stays in the stop pose
                // until Release.
                m_animation[m_animJumpStop].speed = m_animMultiplier;
                m_animation.Play(m_animJumpStop);
                break;

            //ジャンプから戻る(加速)
            case eState.JUMP_RETURN:
                m_animation[m_animJumpReturn].time = 0.25f;
                m_animation[m_animJumpReturn].speed = m_animMultiplier;
                m_animation.Play(m_animJumpReturn);
                break;

            //グリップ動作に連動した静止状態
            case eState.LEFT: break;
            case eState.RIGHT: break;

            //フリー（特別な処理のために開けておく）
            case eState.FREE:
                m_animation[m_animWait].time = 0.0f;
                m_animation.Play(m_animWait);
                break;

            default:
                break;
        }

        m_state = state;
    }

    //ドラッグデータの登録。ペンライトの一時的な傾き
    public void SetVecDrag(Vector2 vec)
    {
        // Doubling means an x of 0.5 either way reaches full tilt: x = 0.25 gives 0.25 * 90 * 2 =
        // 45 degrees, and x = 0.6 gives 108, clamped to 90.
        m_rotZ = Mathf.Clamp(vec.x * m_tiltMax * 2.0f, -m_tiltMax, m_tiltMax);
    }

    //回転設定(z) コントローラーの傾き適応前のベース回転
    public void SetRotZ(float rotZ) { m_rotZ = rotZ; }

    //回転設定(y) コントローラーの傾き適応前のベース回転
    public void SetRotY(float rotY) { m_rotY = rotY; }

    //パイロット、モーション系のベース回転のアップデート
    public void UpdateRootRotation()
    {
        m_transformRoot.transform.localRotation = Quaternion.Euler(0, m_rotY, m_rotZ);
    }
}
