/*
 * Schedules a local notification for when stamina refills: a single instance, made from a
 * resources prefab and kept across scene loads, cancels pending notifications at startup and on
 * resume. When the app pauses with stamina below max, it sets one new notification.
 */
using UnityEngine;

public class CkmPushCtrl : MonoBehaviour {

  TortezaPushCall _pushCall;
  static CkmPushCtrl _ctrl = null;

  private static readonly string _text = "スタミナが全快しました。";

  public static CkmPushCtrl Initialize() {
    if (_ctrl == null) {
      GameObject obj = Instantiate(Resources.Load("Push/pushCtrl")) as GameObject;
      obj.name = "push controller";
      _ctrl = obj.GetComponent<CkmPushCtrl>();
    }
    return _ctrl;
  }

  void Awake() {
    DontDestroyOnLoad(gameObject);

    _pushCall = gameObject.GetComponent<TortezaPushCall>();
    _pushCall.PushAllCancel();
    CleanIconBadge();
  }

  void Start() {
  }

  void Update() {

  }

  void OnApplicationPause(bool pauseStatus) {
    if (pauseStatus) {
      if (TortezaMenuData.UserEnable) {
        TortezaUserData userData = TortezaMenuData.GetUser();
        TortezaCommonOption commonOption = TortezaMenuData.GetCommonOption();

        if (commonOption.StaminaFlg && userData.Cp < userData.MaxCp) {
          // The next point arrives after NextCpUpSec and each remaining point takes CpChargeSec;
          // e.g. MaxCp 10, Cp 7, CpChargeSec 300, NextCpUpSec 120 gives (10-8)*300+120 = 720
          // seconds.
          int second = (userData.MaxCp - (userData.Cp + 1)) * TortezaMenuData.CpChargeSec;
          second += TortezaMenuData.NextCpUpSec;

          if (second > 0) {
            _pushCall.PushAllCancel();
            CleanIconBadge();
            Debug.Log(second + "秒後に通知します");
            _pushCall.SetPush(second, "しゃちほこ～る", _text, 100);
          }
        }

      }

    } else {
      _pushCall.PushAllCancel();
      CleanIconBadge();
    }
  }

  public void CleanIconBadge() {
  }
}
