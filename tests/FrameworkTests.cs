using System;
using fenlavia;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
	[Fact]
	public void TextTable_GetTextByEnum_ReadsTheEntryAtThatPosition()
	{
		Assert.Equal("ノーマル", TortezaTextTable.GetText(eTextTbl.diff_normal));
		Assert.Equal(TortezaTextTable.GetText((int)eTextTbl.game_mode_view), TortezaTextTable.GetText(eTextTbl.game_mode_view));
		Assert.Throws<IndexOutOfRangeException>(() => TortezaTextTable.GetText(100000));
	}
}
