/*
 * Plays a letter effect. Play builds three names from the given letter and swaps in the matching
 * letter sprite. It always plays the letter controller, and it plays the background and penlight
 * controllers only when controllers with those names exist. Init first turns the three serialized
 * arrays into dictionaries keyed by name, and Play reads those dictionaries, so Init (run from
 * Awake) must come before any Play call. IsPlaying and GetAELetter expose only the letter
 * controller.
 */
using UnityEngine;
using System.Collections.Generic;


public class BelvevexGUIMojiEffect : MonoBehaviour {

    [SerializeField]
    protected prironor.ae.BelvevexAEController m_aeLetter;
    [SerializeField]
    protected prironor.ae.BelvevexAEController[] m_aeBack;
    [SerializeField]
    protected prironor.ae.BelvevexAEController[] m_aePenlight;

    [SerializeField]
    protected SpriteRenderer m_rendererLetter;

    [SerializeField]
    protected SpriteRenderer m_rendererBack;
    [SerializeField]
    protected SpriteRenderer m_rendererPenlight;

    [SerializeField]
    protected Sprite[] m_spriteLetter;

    protected bool m_initialized = false;
    protected Dictionary<string, Sprite> m_dictSpriteLetter;
    protected Dictionary<string, prironor.ae.BelvevexAEController> m_dictAEBack;
    protected Dictionary<string, prironor.ae.BelvevexAEController> m_dictAEPenlight;

	// Use this for initialization
	public void Awake()
    {
        Init();
	}

    public void Init()
    {
        // The flag lets other code call Init early and Awake call it again without rebuilding the
        // dictionaries or adding keys twice.
        if (m_initialized == true)
        {
            return;
        }

        m_dictSpriteLetter = new Dictionary<string, Sprite>();
        m_dictAEBack = new Dictionary<string, prironor.ae.BelvevexAEController>();
        m_dictAEPenlight = new Dictionary<string, prironor.ae.BelvevexAEController>();

        foreach (var sprite in m_spriteLetter)
        {
            // Dictionary.Add throws on a repeated key, so every sprite name must be unique, and
            // every controller name must be unique within its array.
            m_dictSpriteLetter.Add(sprite.name, sprite);
        }

        foreach (var ae in m_aeBack)
        {
            m_dictAEBack.Add(ae.name, ae);
        }

        foreach (var ae in m_aePenlight)
        {
            m_dictAEPenlight.Add(ae.name, ae);
        }

        m_initialized = true;
    }

    //文字を指定して演出を再生
    public void Play(string letter)
    {
        // For letter "A" the keys are "silhouette_A_moji", "silhouette_A" and
        // "silhouette_A_penlight".
        var nameMojiSprite = "silhouette_" + letter + "_moji";
        var nameBackAE = "silhouette_" + letter;
        var namePenlightAE = "silhouette_" + letter + "_penlight";

        //文字テクスチャ切り替え
        Sprite spriteLetter = null;
        m_dictSpriteLetter.TryGetValue(nameMojiSprite, out spriteLetter);
        // When no sprite matches, the renderer keeps whatever sprite it showed before.
        if (spriteLetter != null)
        {
            m_rendererLetter.sprite = spriteLetter;
        }

        //文字AE再生
        m_aeLetter.Play();

        //背景AE再生
        prironor.ae.BelvevexAEController aeBack = null;
        m_dictAEBack.TryGetValue(nameBackAE, out aeBack);
        if (aeBack != null)
        {
            aeBack.Play();
        }

        //ペンライトAE再生
        prironor.ae.BelvevexAEController aePenlight = null;
        m_dictAEPenlight.TryGetValue(namePenlightAE, out aePenlight);
        if (aePenlight != null)
        {
            aePenlight.Play();
        }
    }

    //演出のAEController取得
    public prironor.ae.BelvevexAEController GetAELetter() { return m_aeLetter; }

    //演出再生中の検出
    public bool IsPlaying() { return m_aeLetter.IsPlaying(); }
}
