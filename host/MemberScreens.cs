// The member, deck and card screens (flows 201-292, 470-474, 505-509): the inspector values of their card lists
// and the prefabs their scripts instantiate, derived from the scripts.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>A setting of the builder for a type, after any it already has.</summary>
	static void Also(SceneBuilder b, Type type, Action<Component> set)
	{
		Action<Component> before;
		b.Settings.TryGetValue(type, out before);
		b.Settings[type] = c => { before?.Invoke(c); set(c); };
	}

	/// <summary>
	/// A card list: its button slots m_chara_btn_parent, laid out by its LanrarelScrollView m_scroll in rows of
	/// width with one hidden row above and one below the visible ones (the scripts call CalcPlane on the second
	/// row, slots width..2*width-1, and on the last row, and the view shows data entry i + (row - 1) * width in
	/// slot i, blank above the first).
	/// </summary>
	static void CardGrid(SceneBuilder b, Type screen, int width, int rows)
	{
		b.Lengths[screen.Name + ".m_chara_btn_parent"] = width * rows;
		Also(b, screen, c => {
			var scroll = (LanrarelScrollView)screen.GetField("m_scroll").GetValue(c);
			scroll.m_widthCount = width;
			scroll.m_heightCount = rows;
			scroll.m_space_upper = 1;
			scroll.m_space_under = 1;
			scroll.m_vertical = true;
		});
	}

	/// <summary>
	/// The text objects of a screen's dialog (LanrarelDialog in its m_dialog_tbl): as many as the strings that the
	/// screen hands to the dialog's SetTextTable, which sets one string on each.
	/// </summary>
	static void DialogTexts(SceneBuilder b, Type screen, int dialog, int texts)
	{
		Also(b, screen, c => {
			LanrarelDialog d = ((LanrarelDialog[])screen.GetField("m_dialog_tbl").GetValue(c))[dialog];
			d.m_text_object = d.m_text_object.Take(texts).ToArray();
		});
	}

	/// <summary>The sprite renderers of a screen's dialog: as many as the highest slot the screen sets, plus one.</summary>
	static void DialogSprites(SceneBuilder b, Type screen, int dialog, int sprites)
	{
		Also(b, screen, c => {
			LanrarelDialog d = ((LanrarelDialog[])screen.GetField("m_dialog_tbl").GetValue(c))[dialog];
			var all = d.m_sprite_render.ToList();
			while (all.Count < sprites)
			{
				var go = new GameObject("m_sprite_render" + all.Count, typeof(SpriteRenderer));
				go.transform.SetParent(d.transform, false);
				all.Add(go.GetComponent<SpriteRenderer>());
			}
			d.m_sprite_render = all.ToArray();
		});
	}

	/// <summary>The member, deck and card screens' parts that the scene held beyond what scene-fields.txt lists.</summary>
	static void MemberScreens(SceneBuilder b)
	{
		// rows of four cards: slots 4-7 and the last row get CalcPlane in Init
		foreach (Type t in new[] { typeof(TortezaMemberDeckOneSelectBox), typeof(TortezaFlowStrengtheningBaseSelectBox), typeof(TortezaFlowSkillBaseSelectBox),
			typeof(LanrarelFlowSkillCardSelectBox), typeof(TortezaFlowLimitBreakBaseSelectBox), typeof(LanrarelFlowLimitBreakCardSelectBox),
			typeof(TortezaFlowCardBoxSelect), typeof(LanrarelFlowGachaDataCardBox), typeof(LanrarelFlowGachaDataAvatarBox),
			typeof(TortezaFlowExtCardPictureBook), typeof(TortezaFlowExtAvatarPictureBook) })
			CardGrid(b, t, 4, 6);
		// the last row is 16-19
		CardGrid(b, typeof(TortezaFlowMemberDeckMultiSelectBox), 4, 5);
		CardGrid(b, typeof(TortezaFlowSoulConversionSelectBox), 4, 5);
		// the deck one-select's first slot is the "take the card out" button (its switch elements), which Init turns
		// off (m_first_change false) only where there is no card to take out
		Also(b, typeof(TortezaMemberDeckOneSelectBox), c => ((TortezaMemberDeckOneSelectBox)c).m_scroll.m_first_change = true);
		// the avatar parts: slot 5 is the first shown (the view's switch element 0, put at slot m_space_upper * width)
		CardGrid(b, typeof(TortezaFlowMemberAvatar), 5, 6);

		// the dialogs' fade, a prefab that each dialog instantiates on its first Open (a part of the scene would have
		// closed itself, CguiBase's Begin, and its button would never wake)
		GameObject fade = Engine.CreatePrefab("DialogFade", go => { foreach (Type t in b.Holds["LanrarelDialog.m_fade"]) b.Add(go, t); });
		Also(b, typeof(LanrarelDialog), c => ((LanrarelDialog)c).m_fade = fade);

		// the card check dialogs (number, name, status)
		foreach (Type t in new[] { typeof(TortezaMemberDeckOneSelectBox), typeof(TortezaFlowStrengtheningBaseSelectBox), typeof(TortezaFlowSkillBaseSelectBox),
			typeof(TortezaFlowLimitBreakBaseSelectBox), typeof(TortezaFlowCardBoxSelect) })
			DialogTexts(b, t, 1, 3);
		// the material dialogs: use (and lose) this card, OK; and for a grown card its number, name and status
		DialogTexts(b, typeof(LanrarelFlowSkillCardSelectBox), 1, 2);
		DialogTexts(b, typeof(LanrarelFlowSkillCardSelectBox), 2, 4);
		DialogTexts(b, typeof(LanrarelFlowLimitBreakCardSelectBox), 1, 2);
		DialogTexts(b, typeof(LanrarelFlowLimitBreakCardSelectBox), 2, 4);
		// the conversion's check dialogs (1 the chosen cards, 2 below the lowest rarity): one line of text; up to ten
		// card pictures in the slots of its StartPos (0-25), the labels 27 and 28
		foreach (int dialog in new[] { 1, 2 })
		{
			DialogTexts(b, typeof(TortezaFlowSoulConversionSelectBox), dialog, 1);
			DialogSprites(b, typeof(TortezaFlowSoulConversionSelectBox), dialog, 29);
		}
		// the rare cards' warning (3) is dialog 1 again: the screen writes its text and cards there, then opens 3
		Also(b, typeof(TortezaFlowSoulConversionSelectBox), c => { LanrarelDialog[] d = ((TortezaFlowSoulConversionSelectBox)c).m_dialog_tbl; d[3] = d[1]; });

		// the formation panel's six deck cards (DeckOne0..5 after its four buttons): one card prefab under each of
		// six parents, taken as m_btn_pre.GetObjTbl()[0] and fetched like the buttons of m_btn_tbl
		GameObject deckCard = Engine.CreatePrefab("FormationDeckCard", go => { foreach (Type t in b.Holds["LanrarelFormationData.m_btn_tbl"]) b.Add(go, t); });
		Also(b, typeof(LanrarelFormationData), c => {
			LanrarelPrefabInstantiate pre = ((LanrarelFormationData)c).m_btn_pre;
			pre.m_prefab = new[] { deckCard };
			pre.m_parent = new GameObject[6];
			for (int i = 0; i < pre.m_parent.Length; i++)
			{
				pre.m_parent[i] = new GameObject("deck_card" + i);
				pre.m_parent[i].transform.SetParent(pre.transform, false);
			}
		});
	}
}
