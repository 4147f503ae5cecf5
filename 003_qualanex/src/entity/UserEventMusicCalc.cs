/*
 * Pairs a user, event, music and music item with a bestScore and a lastUpdateDate.
 */
using System;

namespace qualanex.entity {

    public class UserEventMusicCalc
    {

        public long id;

        public long userId;

        public int eventId;

        public int musicId;

        public int musicItemId;

        public long bestScore;

        public DateTime lastUpdateDate;

    }
}
