/*
 * Records a user's quantity of one gacha item together with its lastBuyDate.
 */
using System;

namespace qualanex.entity
{
    public class UserGachaItem
    {

        public long id;

        public long userId;

        public int gachaId;

        public int gachaItemId;

        public int quantity;

        public DateTime lastBuyDate;

    }
}
