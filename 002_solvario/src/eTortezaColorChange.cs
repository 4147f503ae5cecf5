using solvario;
using UnityEngine;

/*
	====================================================================================================
	プロセスデータ
	====================================================================================================
*/


public enum eTortezaColorChange
{
    /// <summary>
    /// Values start at 0 in this order; reordering shifts any index that relies on them.
    /// </summary>
    red = 0,
    blue,
    pink,
    purple,
    green,
    yellow,
};
