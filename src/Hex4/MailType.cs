/*
 * Mail type tags; MAIL_SEND_HEART and MAIL_RECEIVE_HEART are both "heart", so the value alone
 * cannot separate them.
 */
#pragma warning disable 0169

namespace Alsanor.Hex4
{
    public class MailType
    {
        public const string MAIL_SEND_HEART = "heart";
        public const string MAIL_RECEIVE_HEART = "heart";
        public const string MAIL_ASK_HEART = "ask_heart";
        public const string MAIL_REWARD = "reward";
        public const string MAIL_FRIEND_ADD = "friend";
    }
}
