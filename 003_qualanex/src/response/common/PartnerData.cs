/*
 * Serializable partner entry: profile, friend flag and coop-coin completion flag.
 */
using qualanex.entity;
using System;
namespace qualanex.response.common
{
    [Serializable]
    public class PartnerData
    {
        public UserMeta userMeta;
        public bool friend;
        public bool coopCoinFinished;
    }
}
