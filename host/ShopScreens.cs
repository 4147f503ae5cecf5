// The friends, shop, gacha, member mission and option screens of the main menu: the prefabs their scripts load and
// instantiate, and the tables they index, as the scene and its prefabs held them.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>What the friends, shop, gacha, member mission and option screens read beyond their fields (BuildMainMenu).</summary>
	static void BuildShopScreens(SceneBuilder b)
	{
		// the parts board of a friend's row lies further down than the builder fills: its GUI part, texts and colour
		// changers get what their scripts read all the same
		Deeper(b, typeof(LanrarelPartsDataBoard));
		// a model capture films its own model (it loads and deletes it) with a camera of its own (it turns it off when
		// done): not the home's model and the scene's main camera
		b.Setting<LanrarelModelCapture>(m => {
			var cam = new GameObject("m_cap_cam", typeof(Camera));
			cam.transform.SetParent(m.transform, false);
			m.m_cap_cam = cam.GetComponent<Camera>();
			var model = new GameObject("m_model_manager");
			model.transform.SetParent(m.transform, false);
			m.m_model_manager = (TortezaModelManager)b.Add(model, typeof(TortezaModelManager));
		});
		// the custom layouts (portrait, landscape) of the game option: each button's half size, from its art (blank here)
		b.Setting<solvario.rhythm.CsyGUICustomizeRhythm>(c => SceneBuilder.Set(c, "m_btn_half_len",
			new float[((Array)typeof(solvario.rhythm.CsyGUICustomizeRhythm).GetField("m_btn_tbl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c)).Length]));
		// the option buttons' pictures: one per eBtnTexID (on, off, x1, pattern 1, custom ...) of the common and game options
		b.Setting<PelsanexFlowExtCommonOption>(o => SpriteTables(o.m_btn_pre, EnumMax(typeof(PelsanexFlowExtCommonOption), "eBtnTexID")));
		b.Setting<LanrarelFlowExtGameOption>(o => SpriteTables(o.m_base_btn, EnumMax(typeof(LanrarelFlowExtGameOption), "eBtnTexID")));
		// the gacha top's page scroll: one page (one gacha) shown at a time
		b.Setting<TortezaFlowGachaTop>(g => g.m_scroll_obj.GetComponent<PelsanexInertiaMoveScroll>().m_view_num = 1);
		// the tutorial overlay the shop, gacha and result screens load: arrow, touch, fade, arrow2 and its window
		b.Lengths["TortezaTutorial.m_pre_tbl"] = Enum.GetValues(typeof(TortezaTutorial.ePreTbl)).Length;
		Resources.Register("TortezaTutorial", Engine.CreatePrefab("TortezaTutorial", go => b.Add(go, typeof(TortezaTutorial))));
		// the gacha production's jukebox, player and arm models: motions 0 and 1 (the player's two, the arm's two)
		b.Setting<TortezaModelMotionChange>(m => {
			m.m_motion_name = new[] { "motion0", "motion1" };
			foreach (string name in m.m_motion_name)
				m.m_anim.AddClip(new AnimationClip { name = name, length = 1f, wrapMode = WrapMode.Once }, name);
		});
		// the production's disks: their mesh shows the first of their materials (normal, rare, gold)
		b.Setting<TortezaMaterialChange>(m => m.m_render.sharedMaterial = m.m_mat_tbl[0]);
		// the gacha production's masked card frames: the frame and its mask each show their art (blank here)
		b.Setting<prironor.ui.BelvevexUIMaskedSprite>(m => {
			m.GetComponent<SpriteRenderer>().sprite = BlankSprite();
			((GameObject)typeof(prironor.ui.BelvevexUIMaskedSprite).GetField("m_maskSprite", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m))
				.GetComponent<SpriteRenderer>().sprite = BlankSprite();
		});
	}

	/// <summary>The parts that a component of this type names are filled too (where the builder stopped at its depth).</summary>
	static void Deeper(SceneBuilder b, Type type)
	{
		Action<Component> set;
		b.Settings.TryGetValue(type, out set);
		b.Settings[type] = c => {
			if (set != null) set(c);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				object v = f.GetValue(c);
				foreach (object part in v is Array ? (Array)v : new[] { v })
					if (part is Component && (Component)part) b.Add(((Component)part).gameObject, part.GetType());
			}
		};
	}

	/// <summary>The Max of a class's own enum (the count of the values before it).</summary>
	static int EnumMax(Type owner, string name)
	{
		return (int)Enum.Parse(owner.GetNestedType(name, BindingFlags.NonPublic), "Max");
	}

	/// <summary>The pictures of each sprite changer of a template's list (blank art).</summary>
	static void SpriteTables(GameObject template, int count)
	{
		foreach (TortezaSpriteChange change in template.GetComponent<TortezaSpriteChangeList>().m_sprite_change_list)
		{
			change.m_sprite_tbl = new Sprite[count];
			for (int i = 0; i < count; i++) change.m_sprite_tbl[i] = BlankSprite();
		}
	}

	/// <summary>A blank sprite, where the scene named a piece of art.</summary>
	static Sprite BlankSprite() { return Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f)); }
}
