/*
 * Shows a result panel: it activates the object, sets every rating sprite to the index given by
 * rating, plays every listed effect controller and displays grade as a number. Hide only
 * deactivates the object, and NewRecordShow plays its extra effect only when one is assigned.
 */
using UnityEngine;

public class BelvevexResultModule : MonoBehaviour
{
    [SerializeField]
    protected prironor.ae.BelvevexAEController[] m_aeList;
    [SerializeField]
    protected prironor.ae.BelvevexAEController m_aeNewRecord;
    [SerializeField]
    protected prironor.ui.BelvevexUISpriteAnimator[] m_spriteRating;
    [SerializeField]
    protected prironor.ui.BelvevexUINumber m_number;

    //表示
    public virtual void Show(int grade, int rating)
    {
        gameObject.SetActive(true);
        for (var i = 0; i < m_spriteRating.Length; ++i)
        {
            m_spriteRating[i].SetSpriteIndex(rating);
        }

        for (var i = 0; i < m_aeList.Length; ++i)
        {
            m_aeList[i].Play();
        }

        m_number.SetValue(grade);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void NewRecordShow()
    {
        if (m_aeNewRecord != null)
        {
            m_aeNewRecord.Play();
        }
    }
}
