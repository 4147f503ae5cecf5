/*
 * Three attribute values, numbered 0 to 2 in declaration order.
 */
namespace solvario
{
    public enum eSolvarioAttribute
    {
        MISOKATSU,
        TEBASAKI,	// 手羽先
        EBIFRY,		// エビフライ
    }
}
