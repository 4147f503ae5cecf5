/*
 * Six color ids, 0 to 5. eTortezaColor06_Mem06 aliases yellow, so eTortezaColorIdNum comes out as
 * 6.
 */
using solvario;
using UnityEngine;

/*
	====================================================================================================
	プロセスデータ
	====================================================================================================
*/


public enum eTortezaColorChange
{
    red = 0,
    blue,
    pink,
    purple,
    green,
    yellow,
    eTortezaColor06_Mem06 = yellow, // 6人目の色
    eTortezaColorIdNum,             // 色の数
};
