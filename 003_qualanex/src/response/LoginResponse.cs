/*
 * Serializable login reply: authResult is compared against the static AUTH_* codes, and the reply
 * also carries config values, a forward host, login reward and bonus data, local notifications and
 * counters.
 */
using qualanex.entity;
using qualanex.response.common;
using System;
using System.Collections.Generic;
namespace qualanex.response
{
    [Serializable]
    public class LoginResponse
    {
        /// <summary>
        /// Starts as an empty dictionary, so it is non-null even when no config is set.
        /// </summary>
        public Dictionary<string, string> configDataMap = new Dictionary<string, string>();

        public int authResult;

        /// <summary>
        /// Codes 1 to 6 are the AUTH_OK variants, each with its own outcome.
        /// </summary>
        public static int AUTH_OK_LOGIN = 1;

        public static int AUTH_OK_NEWGAME = 2;

        public static int AUTH_OK_APP_VER_INVALID = 3;

        public static int AUTH_OK_DOMAIN_INVALID = 4;

        public static int AUTH_OK_MAINTENANCE = 5;

        public static int AUTH_OK_DISABLED = 6;

        /// <summary>
        /// With no initializer this is 0, which is also authResult's default, so an unset result
        /// reads as a failed login.
        /// </summary>
        public static int AUTH_NG_LOGIN;

        public string forwardHost;

        public List<Reward> loginRewardTotalList;

        public Reward loginRewardContinue;

        public Reward loginRewardTotalTimes;

        public int loginBonusTotal;

        public int loginBonusContinue;

        public int loginBonusTotalTimes;

        public List<LoginBonusData> loginBonusDataLimitedList;

        public string termOfService;

        public bool review;

        public List<NotificationLocal> notificationLocalList;

        public int coopFriendCount;

        public int coin;

        private const long serialVersionUID = 1L;
    }
}
