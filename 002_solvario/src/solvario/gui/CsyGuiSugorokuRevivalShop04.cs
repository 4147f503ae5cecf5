namespace solvario.gui
{
	/// <summary>
	/// Sprite layout of the card-conversion window (LanrarelDialog sprites): the card slots come
	/// first (TortezaFlowGachaResult.StartPos, 0..27), then the price icons.
	/// </summary>
	public static class CsyGuiSugorokuRevivalShop04
	{
		public enum eSpritePos
		{
			max = 28,	// end of the card slots, and the gold price icon
			cash,		// the soul (star) price icon
		}
	}
}
