/// <summary>
/// Animation clip names of the avatar motions, by TortezaModelManager.eMotion number.
/// </summary>
public static class PelsanexSolvarioModelMotionTbl
{
	// モーション名取得
	public static string GetName( int motion )
	{
		return ((TortezaModelManager.eMotion)motion).ToString();
	}
}
