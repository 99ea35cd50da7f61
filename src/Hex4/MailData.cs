/*
 * Plain property holders for mail: MailData is one entry as the mail view shows it, and
 * LocalMailData is a config row that GetLocalMail turns into a reward MailData.
 */
namespace Alsanor.Hex4
{
	public class MailData
	{
		public MailData()
		{
			
		}

		public string mid{get;set;}
		public bool opened{get;set;}
		/// <summary>
		/// Unix time in seconds; MailItem converts it with DateTimeFromUnixTimestampSeconds.
		/// </summary>
		public int time{get;set;}	
        public string type{ get; set; }
        public int num{ get; set; }
        public string sender { get; set; }
		public string name{ get; set; }
		public string showName{get;set;}
		public string desc{get;set;}
        public string avatar{get;set;}
		public bool local{get;set;}
        public IReward reward{get;set;}
        public string giftJson { get;set;}
    }

    public class LocalMailData
    {
        public LocalMailData()
        { }
        public string mid { get; set; }
        public int reward_id { get; set; }
        public string desc_key { get; set; }
        public string title_key { get; set; }
    }
}
