/*
 * Shows a penlight-action animation. A command enum or id resolves to a CsyPenlightCommand, and
 * its ID is kept in m_aeId. OnShowStart switches the AE state controller to that ID and sets the
 * hand sprite's visibility. AddAction builds those states at run time: it moves an action object's
 * children under the two parent objects and registers their AE controllers under the given id.
 * Init must run first, because both paths use the state controller it fetches.
 */
using System;
using UnityEngine;
using prironor.ae;

namespace solvario.gui
{
	public class CsyGUIAction : CsyGUIBase
	{
		[SerializeField]
		private GameObject m_actionAEParent;

		[SerializeField]
		private GameObject m_actionSpriteParent;

		[SerializeField]
		private GameObject m_spriteHand;

		protected BelvevexAEStateController m_aeStateController;

		protected int m_aeId;

		protected bool m_handVisible = true;

		// public method
		public override void Init()
		{
			base.Init();
			m_aeStateController = GetComponent<BelvevexAEStateController>();
			// Ends every state so that no action animation plays before the first Show.
			m_aeStateController.EndAll();
		}

		public override void SetPause(bool pause)
		{
			base.SetPause(pause);
			m_aeStateController.SetPause(pause);
		}

		public void Show(solvario.penlight.BelvevexGUIPenlight.eCommand command)
		{
			SetAction(command);
			Show();
		}

		public void Show(int commandId)
		{
			SetAction(commandId);
			Show();
		}

		public void SetAction(solvario.penlight.BelvevexGUIPenlight.eCommand command)
		{
			penlight.CsyPenlightCommand penCmd = penlight.CsyPenlightCommand.GetPenlightCommand(command);
			SetAction(penCmd);
		}

		public void SetAction(int commandId)
		{
			penlight.CsyPenlightCommand penCmd = penlight.CsyPenlightCommand.GetPenlightCommand(commandId);
			SetAction(penCmd);
		}

		public void SetAction(penlight.CsyPenlightCommand penCmd)
		{
			if (penCmd != null)
			{
				m_aeId = penCmd.ID;
			}
			else
			{
				Debug.Log("No command");
				// An unknown command falls back to state id 0.
				m_aeId = 0;
			}
		}

		public void SetHandVisible(bool visible)
		{
			m_handVisible = visible;
			m_spriteHand.SetActive(visible);
		}

		// implement
		protected override void OnShowStart()
		{
			base.OnShowStart();
			m_aeStateController.SwitchState(m_aeId);
			// Visibility is applied again on every show, after the state switch, from the flag
			// that SetHandVisible stores.
			if (!m_handVisible)
			{
				m_spriteHand.SetActive(false);
			}
			else
			{
				m_spriteHand.SetActive(true);
			}
		}

		public void AddAction(GameObject actionObj, int actionId)
		{
			if (m_actionAEParent != null && m_actionSpriteParent != null && actionObj != null && m_aeStateController != null)
			{
				BelvevexAEState state = m_aeStateController.AddState(actionId);
				state.InitAEEntry();
				// Walks the children from the last index, because SetParent removes each one from
				// actionObj and would shift the indices of a forward walk.
				for (int i = actionObj.transform.childCount - 1; i >= 0; --i)
				{
					Transform child = actionObj.transform.GetChild(i);
					BelvevexAEController aeController = child.GetComponent<BelvevexAEController>();
					state.AddAEEntry(aeController);
					child.SetParent(m_actionAEParent.transform, false);
					GameObject[] spriteObjs = aeController.GetSpriteArray();
					if (spriteObjs != null)
					{
						for (int j = 0; j < spriteObjs.Length; j++)
						{
							// Placeholder sprites with these names are destroyed, and their slot
							// points to the shared hand object, so every action animates the same
							// hand.
							if (spriteObjs[j].name.Equals("icon01") || spriteObjs[j].name.Equals("empty_sprite"))
							{
								GameObject.Destroy(spriteObjs[j]);
								aeController.SetSprite(j, m_spriteHand);
							}
						}
					}

					// Uses the same reverse walk. Placeholder grandchildren are destroyed, and the
					// rest move under the sprite parent and start inactive.
					for (int j = child.childCount - 1; j >= 0; --j)
					{
						Transform grandChild = child.GetChild(j);
						if (grandChild.name.Equals("icon01") || grandChild.name.Equals("empty_sprite"))
						{
							GameObject.Destroy(grandChild.gameObject);
						}
						else
						{
							grandChild.SetParent(m_actionSpriteParent.transform, false);
							grandChild.gameObject.SetActive(false);
						}
					}
				}
			}
		}

		protected void SetEditorShader(Transform trs)
		{
			SpriteRenderer sr = trs.GetComponent<SpriteRenderer>();
			if (sr != null)
			{
				// Reading material gives this renderer its own material instance before the shader
				// is swapped; the method then recurses into every descendant.
				sr.material.shader = Shader.Find("UI/Default");
			}
			for (int i = 0; i < trs.childCount; i++)
			{
				SetEditorShader(trs.GetChild(i));
			}
		}
	}
}
