namespace elreria
{
    /// <summary>
    /// Gacha lineup list. Only its frame types are used here: a reward icon type equal to
    /// eFrame7Card is drawn as a card (the card icon, 7, of PelsanexCommonGetIn.eRewardTypeId).
    /// </summary>
    public class PelsanexGachaListManager
    {
        public enum eGachaListFrameType
        {
            eFrame7Card = 7,
        };
    }
}
