/*
 * Fans each call out to every penlight in the serialized array, in array order, so the whole group
 * gets the same command. Each penlight still reacts from its own current state, as with Release.
 * DelayedSwitch is a coroutine for one penlight and does nothing until it is started with
 * StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//ペンライトフォルダオブジェクト
public class BelvevexPenlightGroup : MonoBehaviour
{
    [SerializeField]
    private BelvevexPenlight[] m_penlight;

    //初期化処理
    public void Init()
    {
        foreach (var p in m_penlight)
        {
            p.Init();
        }
    }

    //リセット
    public void Reset()
    {
        foreach (var p in m_penlight)
        {
            p.Reset();
        }
    }

    //表示
    public void SetVisible(bool visible)
    {
        foreach (var p in m_penlight)
        {
            p.SetVisible(visible);
        }
    }

    public void SetPause(bool pause)
    {
        foreach (var p in m_penlight)
        {
            p.SetPause(pause);
        }
    }

    //待機
    public void Wait()
    {
        foreach (var p in m_penlight)
        {
            p.Wait();
        }
    }

    //タップ
    public void Tap()
    {
        foreach (var p in m_penlight)
        {
            p.Tap();
        }
    }

    //リリース
    public void Release(Vector3 vec)
    {
        foreach (var p in m_penlight)
        {
            p.Release(vec);
        }
    }

    //状態変更
    public void SwitchState(BelvevexPenlight.eState state)
    {
        foreach (var p in m_penlight)
        {
            p.SwitchState(state);
        }
    }

    //遅延スイッチ要求
    public IEnumerator DelayedSwitch(BelvevexPenlight penlight, BelvevexPenlight.eState state)
    {
        // Random.value lies between 0 and 1, so the wait is at most 0.2 s; starting this for each
        // penlight staggers their switches.
        float delay = Random.value * 0.2f;
        yield return new WaitForSeconds(delay);
        penlight.SwitchState(state);
    }
}
