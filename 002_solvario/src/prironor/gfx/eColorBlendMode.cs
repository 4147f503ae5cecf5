/*
 * Color blend modes: none, override, additive and multiply.
 */
namespace prironor.gfx {
    public enum eColorBlendMode {
        None = 0,
        Override,
        Additive,
        Multiply,
    }
}
