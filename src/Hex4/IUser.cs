/*
 * Player profile contract covering progress, currencies, lives and energy, settings flags,
 * friends, nested data blocks and a puzzle collection, with JSON import and export for local and
 * network copies. Settable members are written directly, while read-only ones are left to the
 * declared methods.
 */
using System.Collections.Generic;
using Pitaya.Services;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IUser
	{

		string userName{ get; set; }

		/// <summary>
		/// Avatar picture ID
		/// </summary>
		string avatar{ get; }
		
		/// <summary>
		/// Head picture ID
		/// </summary>
		int head{ get; set; }
		
		/// <summary>
		/// Is first visit on mainmenu
		/// </summary>
		bool isFirstVisit{ get; set; }
		
		/// <summary>
		/// Is first currency discount
		/// </summary>
		bool isFirstCurrencyDiscount{ get; set; }
		
		/// <summary>
		/// Has check in still today
		/// </summary>
		bool hasCheckInDay{ get; set; }
		
		/// <summary>
		/// How many days user checkin
		/// </summary>
		int checkInCount { get; set; }
		
		/// <summary>
		/// 每天弹窗
		/// </summary>
		bool popupCheckInContinue{ get; set; }
		
		/// <summary>
		/// Max level which user reached
		/// </summary>
		int maxLevelIndex { get;  }
		
		/// <summary>
		/// Currency amount user want to display
		/// </summary>
		int showCurrency{ get; set; }

		int showCoin{ get; set; }
		
		/// <summary>
		/// Friend points user can request
		/// </summary>
		int friendPoint{ get; set; }
		
		/// <summary>
		/// currency, coin and their BuySum and FreeSum counterparts have no setter here, so code
		/// holding an IUser cannot assign them.
		/// </summary>
		int currency{ get;  }
		int currencyFreeSum { get;}
		int currencyBuySum { get;}
		int lives{ get; set; }
		int nextLiveAt{ get; set; }
		int recieve_heart{ get; set; }
		int energy{ get; set; }
		int coin { get; }
		int coinBuySum{ get; }
		int coinFreeSum{ get; }
		int nextEnergyAt{ get; set; }
		int lastMatchAt{ get; set; }
		bool hasReceivedInitialCurrency{ get; set; }
		bool hasReceivedInitialExtraEnergy{ get; set; }
		bool hasSound{ get; set; }
		bool hasMusic{ get; set; }
		bool hasFullLivesNotification{ get; set; }
		bool hasReminderNotifications{ get; set; }
		bool isMaxLevelNew{ get; set; }
		bool isStarsNew{ get; set; }
		bool isStatusNew{ get; set; }

		/// <summary>
		/// These collections are get-only: callers can change their contents but cannot swap in a
		/// new list or dictionary.
		/// </summary>
		List<int> levelScores{ get; }
		List<int> levelStars{ get; }
		List<string> tutorials{ get; }
		int newLevelIndex{ get; set; }
		int newLevelStars{ get; set; }
		int max_lock_level{ get; set; }
		Dictionary<BoostType, BoostData> boosts{ get; }
		Dictionary<string, string> friend_send_cd{ get; set; }
		Dictionary<string, string> friend_request_cd{ get; set; }

		MyPageData myPageData{ get; set; }
		GachaData gachaData { get; set; }
		AvatarData avatarData { get; set; }
		MissionData missionData { get; set; }
		InviteRewardData inviteReward { get; set; }
		Bagpack bagpack { get; set; }
		MiniLevelData miniLevelData{ get; set; }
		List<string> localMail { get; set; }
		int reviveTimes { get; set; }

		/// <summary>
		/// SetScore and SetStars return a bool, and GetScore and GetStars read back values using
		/// the same level number.
		/// </summary>
		bool SetScore(int levelNum, int score);
		int GetScore(int levelNum);
		/// <summary>
		/// UpdateNetwork returns a JSONNode while UpdateLocal returns nothing; ExportLocal and
		/// ExportToNetwork are the matching exports.
		/// </summary>
		JSONNode UpdateNetwork(JSONNode data);
		void UpdateLocal (JSONNode data);
		JSONNode ExportLocal();
		JSONNode ExportToNetwork();
		bool SetStars(int levelNum, int stars);
		int GetStars(int levelNum);
		void EnsureStars(ILevelList levelList);
		List<FriendData> inviteFriends{ get; set; }
		List<FriendData> allFriends{ get; set; }
		Dictionary<int, IDictionary<int, PlayerScore>> scoreRankDic{ get; set; }
		List<string> storyPlayedData{ get; set; }

		/// <summary>
		/// Each of the three economy methods returns an EcnomicLawData.
		/// </summary>
		EcnomicLawData HandleCoin(int price, int coin, int subCoin);

		/// <summary>
		/// recharge defaults to false, so HandleCurrency(5) is the same call as HandleCurrency(5,
		/// false).
		/// </summary>
		EcnomicLawData HandleCurrency(int deltaCurrency, bool recharge=false);

		EcnomicLawData ConsumeCoinAndCurrency(int consumeCoin, int consumeCurrency);
		
		int currentMapStartLevel {get; set;}
		long saveVer { get; set; }
		bool isMergered { get; set; }

        bool hasLoginFacebook { get; set; }

		/// <summary>
		/// arg defaults to -1, so AddLocalMail(key) passes -1.
		/// </summary>
		void AddLocalMail(string key_word, int arg = -1);
		void RemoveLocalMail(string mid);

		void Init();
		/// <summary>
		/// GMSetLevelStars takes its stars as a single string, while GMSetMaxLevel takes an int.
		/// </summary>
		void GMSetLevelStars(string stars);
		void GMSetMaxLevel(int level);

        void AddGiftHead(int head_id);
        List<int> GetGiftHeadList();
        bool IsInvited();

        void SetInvited();


		//  Puzzle

		bool hasPuzzleNew { get; set; }
		int newPicId { get; set; }

		List<int> puzzleNew { get; }

		/// <summary>
		/// pages defaults to 5, so TotalPuzzlePicOfBook(2) is the same call as
		/// TotalPuzzlePicOfBook(2, 5).
		/// </summary>
		int TotalPuzzlePicOfBook(int book , int pages = 5);

		int TotalPuzzlePicOfPage(int pageId );

		List<int> GetPicListOfPage(int pageId);

		void AddPuzzlePic(int picId);

		/// <summary>
		/// Two overloads: one looks up by picture ID, the other by book, page and index.
		/// </summary>
		bool IsGetPuzzlePic(int picId);
		bool IsGetPuzzlePic(int book,int page, int index);

		bool HasNewOfBook (int bookId);
		bool HasNewOfPage (int pageId);

		bool HasPuzzleNew(int id);

		void RemovePuzzleNew(int picId);

		void SavePlayerPrefs ();

		void AddPuzzleNew(int id);
		/// <summary>
		/// Puzzle awards have add, query and remove methods by int ID, like the new-picture
		/// markers.
		/// </summary>
		void AddPuzzleAward(int id);
		bool HasPuzzleAward(int id);
		void RemovePuzzleAward(int id);
	}
}
