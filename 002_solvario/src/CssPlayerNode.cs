/// <summary>
/// Player node of the shooter prototype that a CssSpritePoint belongs to; the prototype only
/// holds the reference.
/// </summary>
public class CssPlayerNode
{
}
