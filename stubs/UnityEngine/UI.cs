// Stand-in for the Unity engine: uGUI (UnityEngine.UI) and UnityEvent as plain state; nothing is drawn, a
// button's onClick runs when it is invoked (by the host or a test).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		// listeners added at run time, which Instantiate does not copy (as in Unity)
		readonly List<UnityAction> m_calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_calls.Add(call); }
		public void Invoke() { foreach (UnityAction a in m_calls.ToArray()) a(); }
	}

	[Serializable]
	public abstract class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in m_calls.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] Material m_Material;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get; set; } = 14;
		public bool supportRichText { get; set; } = true;
		/// <summary>No font here: a wide (CJK) character counts fontSize, any other half of it; the widest line.</summary>
		public float preferredWidth
		{
			get
			{
				float best = 0f;
				foreach (string line in m_Text.Split('\n'))
				{
					float w = 0f;
					foreach (char c in line) w += c >= '\u1100' ? fontSize : fontSize * 0.5f;
					best = Math.Max(best, w);
				}
				return best;
			}
		}
	}

	public class Selectable : UIBehaviour { }

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[SerializeField] string m_Text = "";
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		/// <summary>Invoked with the text when an edit ends (the scene wires TortezaKeyboardManager.EndEditEvent here).</summary>
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
	}

	public class ScrollRect : UIBehaviour
	{
		/// <summary>0 is the bottom, 1 the top, as in Unity.</summary>
		public float verticalNormalizedPosition { get; set; } = 1f;
	}
}
