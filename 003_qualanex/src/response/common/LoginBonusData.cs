/*
 * Serializable pairing of a login-count reward with the bonus count it belongs to.
 */
using qualanex.entity;
using System;
namespace qualanex.response.common
{
    [Serializable]
    public class LoginBonusData
    {
        private const long serialVersionUID = 1L;
        public LoginCountReward loginCountReward;
        public int loginBonusCount;
    }
}
