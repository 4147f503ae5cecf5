/*
 * Live-mode game GUI that hides the touch help when play starts.
 */
using UnityEngine;
using solvario.gui;
namespace solvario.live
{
    public class CsyGUILivePlayer : CsyGUIGameBase {
        public override void StartPlay() {
            base.StartPlay();
            SetTouchHelpShow(false);
        }
    }
}
