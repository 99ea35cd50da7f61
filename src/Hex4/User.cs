using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Pitaya.Services;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The player's state: progress (scores and stars per level), lives, energy, currency and
	/// coins, boosts, avatars, gacha, missions, mini levels, puzzles, friends' cooldowns and
	/// settings. It is saved as one flat JSON object whose keys are the property names (see
	/// Export); "levelScores", "levelStars", "boosts", "saveVer" and "is_merger" are the keys that
	/// the save migrations and the merge handler read. Each data object (avatarData, bagpack,
	/// gachaData, ...) is kept as its own object under its property name.
	/// ExportToNetwork holds what the server keeps; ExportLocal adds what stays on the device
	/// (sound, music, notifications and the time of the last match).
	/// Currency and coins are each kept as a free and a bought sum: gains with recharge (store
	/// purchases), or coins bought with currency, count as bought; spending takes the free sum
	/// first. Every change returns an EcnomicLawData with the deltas and the new totals for the
	/// server.
	/// </summary>
	public class User : UserBase, IUser
	{
		public const string LEVEL_STARS = "levelStars";
		public const string BOOSTS = "boosts";
		public const string SAVE_VER = "saveVer";
		public const string IS_MERGER = "is_merger";
		/// <summary>
		/// Player pref that keeps the puzzle ids still marked new, as "id|id|...".
		/// </summary>
		public const string PUZZLE_NEW_PREF = "PUZZLE_NEW";

		private const int DEFAULT_LIVES = 5;
		private const int DEFAULT_ENERGY = 100;
		private const int PUZZLE_PICS_PER_PAGE = 4;

		private List<int> _levelStars;
		private List<string> _tutorials;
		private Dictionary<BoostType, BoostData> _boosts;
		private List<int> _giftHeads;
		private List<int> _puzzlePics;
		private List<int> _puzzleNew;
		private List<int> _puzzleAwards;
		private bool _invited;

		[Inject]
		public ISettings settings { get; set; }

		public User()
		{
			Init();
		}

		#region State

		public string userName { get; set; }

		/// <summary>
		/// The picture others see: the head id as text.
		/// </summary>
		public string avatar
		{
			get { return head.ToString(); }
		}

		public int head { get; set; }
		public bool isFirstVisit { get; set; }
		public bool isFirstCurrencyDiscount { get; set; }
		public bool hasCheckInDay { get; set; }
		public int checkInCount { get; set; }
		public bool popupCheckInContinue { get; set; }
		public int showCurrency { get; set; }
		public int showCoin { get; set; }
		public int friendPoint { get; set; }

		public int currency
		{
			get { return currencyFreeSum + currencyBuySum; }
		}

		public int currencyFreeSum { get; private set; }
		public int currencyBuySum { get; private set; }
		public int lives { get; set; }
		public int nextLiveAt { get; set; }
		public int recieve_heart { get; set; }
		public int energy { get; set; }

		public int coin
		{
			get { return coinFreeSum + coinBuySum; }
		}

		public int coinBuySum { get; private set; }
		public int coinFreeSum { get; private set; }
		public int nextEnergyAt { get; set; }
		public int lastMatchAt { get; set; }
		public bool hasReceivedInitialCurrency { get; set; }
		public bool hasReceivedInitialExtraEnergy { get; set; }
		public bool hasSound { get; set; }
		public bool hasMusic { get; set; }
		public bool hasFullLivesNotification { get; set; }
		public bool hasReminderNotifications { get; set; }
		public bool isStarsNew { get; set; }
		public bool isStatusNew { get; set; }

		public List<int> levelStars
		{
			get { return _levelStars; }
		}

		public List<string> tutorials
		{
			get { return _tutorials; }
		}

		public int newLevelIndex { get; set; }
		public int newLevelStars { get; set; }
		public int max_lock_level { get; set; }

		/// <summary>
		/// One entry for every BoostType, so any type can be looked up.
		/// </summary>
		public Dictionary<BoostType, BoostData> boosts
		{
			get { return _boosts; }
		}

		public Dictionary<string, string> friend_send_cd { get; set; }
		public Dictionary<string, string> friend_request_cd { get; set; }

		public MyPageData myPageData { get; set; }
		public GachaData gachaData { get; set; }
		public AvatarData avatarData { get; set; }
		public MissionData missionData { get; set; }
		public InviteRewardData inviteReward { get; set; }
		public Bagpack bagpack { get; set; }
		public MiniLevelData miniLevelData { get; set; }
		public List<string> localMail { get; set; }
		public int reviveTimes { get; set; }

		public List<FriendData> inviteFriends { get; set; }
		public List<FriendData> allFriends { get; set; }
		public Dictionary<int, IDictionary<int, PlayerScore>> scoreRankDic { get; set; }
		public List<string> storyPlayedData { get; set; }

		public int currentMapStartLevel { get; set; }
		public long saveVer { get; set; }
		public bool isMergered { get; set; }
		public bool hasLoginFacebook { get; set; }

		public bool hasPuzzleNew { get; set; }
		public int newPicId { get; set; }

		public List<int> puzzleNew
		{
			get { return _puzzleNew; }
		}

		#endregion

		#region Reset

		/// <summary>
		/// Starts over as a new player: no progress, full lives and energy, no currency.
		/// </summary>
		public void Init()
		{
			levelScores = new List<int>();
			isMaxLevelNew = false;
			_levelStars = new List<int>();
			_tutorials = new List<string>();
			_boosts = new Dictionary<BoostType, BoostData>();
			EnsureBoostEntries();
			_giftHeads = new List<int>();
			_puzzlePics = new List<int>();
			_puzzleNew = new List<int>();
			_puzzleAwards = new List<int>();
			_invited = false;

			userName = string.Empty;
			head = 1;
			isFirstVisit = true;
			isFirstCurrencyDiscount = true;
			hasCheckInDay = false;
			checkInCount = 0;
			popupCheckInContinue = false;
			friendPoint = 0;
			currencyFreeSum = 0;
			currencyBuySum = 0;
			coinFreeSum = 0;
			coinBuySum = 0;
			showCurrency = 0;
			showCoin = 0;
			lives = settings != null ? settings.maxLives : DEFAULT_LIVES;
			nextLiveAt = 0;
			recieve_heart = 0;
			energy = settings != null ? settings.maxEnergy : DEFAULT_ENERGY;
			nextEnergyAt = 0;
			lastMatchAt = 0;
			hasReceivedInitialCurrency = false;
			hasReceivedInitialExtraEnergy = false;
			hasSound = true;
			hasMusic = true;
			hasFullLivesNotification = true;
			hasReminderNotifications = true;
			isStarsNew = false;
			isStatusNew = false;
			newLevelIndex = 0;
			newLevelStars = 0;
			max_lock_level = 0;
			friend_send_cd = new Dictionary<string, string>();
			friend_request_cd = new Dictionary<string, string>();

			myPageData = new MyPageData();
			gachaData = new GachaData();
			avatarData = new AvatarData();
			missionData = new MissionData();
			inviteReward = new InviteRewardData();
			bagpack = new Bagpack();
			miniLevelData = new MiniLevelData();
			localMail = new List<string>();
			reviveTimes = 0;

			inviteFriends = new List<FriendData>();
			allFriends = new List<FriendData>();
			scoreRankDic = new Dictionary<int, IDictionary<int, PlayerScore>>();
			storyPlayedData = new List<string>();

			currentMapStartLevel = 0;
			saveVer = 0;
			// A new player's save loses a merge against the server's copy of the same account.
			isMergered = false;
			hasLoginFacebook = false;
			hasPuzzleNew = false;
			newPicId = 0;
		}

		private void EnsureBoostEntries()
		{
			foreach (BoostType type in Enum.GetValues(typeof(BoostType)))
			{
				if (!_boosts.ContainsKey(type))
				{
					_boosts[type] = new BoostData();
				}
			}
		}

		#endregion

		#region Stars

		/// <summary>
		/// Keeps the better of the stored and the new stars; true (and isStarsNew) only when the
		/// new count is higher. Reaching the level pads scores and stars as SetScore does.
		/// </summary>
		public bool SetStars(int levelNum, int stars)
		{
			EnsureScoreEntry(levelNum);
			EnsureStarEntry(levelNum);
			if (stars <= _levelStars[levelNum])
			{
				return false;
			}
			_levelStars[levelNum] = stars;
			isStarsNew = true;
			return true;
		}

		/// <summary>
		/// 0 for a level never played.
		/// </summary>
		public int GetStars(int levelNum)
		{
			return levelNum >= 0 && levelNum < _levelStars.Count ? _levelStars[levelNum] : 0;
		}

		/// <summary>
		/// Gives every reached level a stars entry and raises each to what its best score earns
		/// under the level's star thresholds (stars are never lowered).
		/// </summary>
		public void EnsureStars(ILevelList levelList)
		{
			if (levelScores.Count > 0)
			{
				EnsureStarEntry(levelScores.Count - 1);
			}
			if (levelList == null || levelList.levels == null)
			{
				return;
			}
			int count = Math.Min(levelScores.Count, levelList.levels.Count);
			for (int i = 0; i < count; i++)
			{
				ILevel level = levelList.levels[i];
				if (level == null || level.starThresholds == null)
				{
					continue;
				}
				int earned = 0;
				foreach (int threshold in level.starThresholds)
				{
					if (threshold > 0 && levelScores[i] >= threshold)
					{
						earned++;
					}
				}
				if (earned > _levelStars[i])
				{
					_levelStars[i] = earned;
				}
			}
		}

		private void EnsureStarEntry(int levelNum)
		{
			while (_levelStars.Count < levelNum + 1)
			{
				_levelStars.Add(0);
			}
		}

		#endregion

		#region Currency and coins

		public EcnomicLawData HandleCurrency(int deltaCurrency, bool recharge = false)
		{
			EcnomicLawData data = new EcnomicLawData();
			ApplyCurrency(deltaCurrency, recharge, data);
			return Finish(data);
		}

		/// <summary>
		/// Pays price currency and gains coin coins (bought coins when a price is paid, free
		/// ones otherwise; a negative coin spends) and subCoin free coins.
		/// </summary>
		public EcnomicLawData HandleCoin(int price, int coin, int subCoin)
		{
			EcnomicLawData data = new EcnomicLawData();
			if (price != 0)
			{
				ApplyCurrency(-price, false, data);
			}
			ApplyCoin(coin, price > 0, data);
			ApplyCoin(subCoin, false, data);
			return Finish(data);
		}

		/// <summary>
		/// Takes the signed changes of a pre-level purchase (negative amounts are spent).
		/// </summary>
		public EcnomicLawData ConsumeCoinAndCurrency(int consumeCoin, int consumeCurrency)
		{
			EcnomicLawData data = new EcnomicLawData();
			ApplyCoin(consumeCoin, false, data);
			ApplyCurrency(consumeCurrency, false, data);
			return Finish(data);
		}

		private void ApplyCurrency(int delta, bool bought, EcnomicLawData data)
		{
			int free;
			int pay;
			SplitDelta(delta, bought, currencyFreeSum, out free, out pay);
			currencyFreeSum += free;
			currencyBuySum += pay;
			data.ruby += delta;
			data.free_ruby += free;
			data.pay_ruby += pay;
		}

		private void ApplyCoin(int delta, bool bought, EcnomicLawData data)
		{
			int free;
			int pay;
			SplitDelta(delta, bought, coinFreeSum, out free, out pay);
			coinFreeSum += free;
			coinBuySum += pay;
			data.gold += delta;
			data.free_gold += free;
			data.pay_gold += pay;
		}

		/// <summary>
		/// Splits a change of currency or coins into its free and bought parts: a gain is all
		/// bought or all free; a loss takes from the free sum first and the rest from the bought.
		/// </summary>
		private static void SplitDelta(int delta, bool bought, int freeSum, out int free, out int pay)
		{
			free = 0;
			pay = 0;
			if (delta > 0)
			{
				if (bought)
					pay = delta;
				else
					free = delta;
			}
			else if (delta < 0)
			{
				free = -Math.Min(-delta, Math.Max(0, freeSum));
				pay = delta - free;
			}
		}

		/// <summary>
		/// Fills in the totals and shows the new balances.
		/// </summary>
		private EcnomicLawData Finish(EcnomicLawData data)
		{
			data.total_ruby = currency;
			data.total_free_ruby = currencyFreeSum;
			data.total_pay_ruby = currencyBuySum;
			data.total_gold = coin;
			data.total_free_gold = coinFreeSum;
			data.total_pay_gold = coinBuySum;
			showCurrency = currency;
			showCoin = coin;
			return data;
		}

		#endregion

		#region Local mail

		/// <summary>
		/// Adds a mail "key_word&amp;epochSeconds", with "&amp;arg" when arg is 0 or more (the amount
		/// that replaces the reward's own).
		/// </summary>
		public void AddLocalMail(string key_word, int arg = -1)
		{
			string mid = key_word + "&" + Alsanor.ThreadSafe.Time.EpochTime();
			if (arg >= 0)
			{
				mid += "&" + arg;
			}
			localMail.Add(mid);
		}

		/// <summary>
		/// mid is the whole text that AddLocalMail made.
		/// </summary>
		public void RemoveLocalMail(string mid)
		{
			localMail.Remove(mid);
		}

		#endregion

		#region Heads and invitation

		public void AddGiftHead(int head_id)
		{
			if (!_giftHeads.Contains(head_id))
			{
				_giftHeads.Add(head_id);
			}
		}

		public List<int> GetGiftHeadList()
		{
			return _giftHeads;
		}

		public bool IsInvited()
		{
			return _invited;
		}

		public void SetInvited()
		{
			_invited = true;
		}

		#endregion

		#region GM

		/// <summary>
		/// Makes level count the number of reached levels, cutting or padding scores and stars
		/// with zeros.
		/// </summary>
		public void GMSetMaxLevel(int level)
		{
			level = Math.Max(0, level);
			if (levelScores.Count > level)
			{
				levelScores.RemoveRange(level, levelScores.Count - level);
			}
			if (_levelStars.Count > level)
			{
				_levelStars.RemoveRange(level, _levelStars.Count - level);
			}
			if (level > 0)
			{
				EnsureScoreEntry(level - 1);
				EnsureStarEntry(level - 1);
			}
		}

		/// <summary>
		/// stars is either one number, given to every reached level, or a list separated by ',',
		/// '|', ';' or spaces, given to the levels from the first on (reaching them).
		/// </summary>
		public void GMSetLevelStars(string stars)
		{
			if (string.IsNullOrEmpty(stars))
			{
				return;
			}
			string[] parts = stars.Split(new char[] { ',', '|', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 1)
			{
				int all = int.Parse(parts[0]);
				EnsureStars(null);
				for (int i = 0; i < _levelStars.Count; i++)
				{
					_levelStars[i] = all;
				}
				return;
			}
			for (int i = 0; i < parts.Length; i++)
			{
				EnsureScoreEntry(i);
				EnsureStarEntry(i);
				_levelStars[i] = int.Parse(parts[i]);
			}
		}

		#endregion

		#region Puzzle

		/// <summary>
		/// Pictures of the pages 1 to pages of the book that the player has.
		/// </summary>
		public int TotalPuzzlePicOfBook(int book, int pages = 5)
		{
			int count = 0;
			foreach (int picId in _puzzlePics)
			{
				int page = picId / 10 % 10;
				if (picId / 100 == book && page >= 1 && page <= pages)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// pageId is book * 10 + page.
		/// </summary>
		public int TotalPuzzlePicOfPage(int pageId)
		{
			return GetPicListOfPage(pageId).Count;
		}

		/// <summary>
		/// The pictures the player has on that page (ids book * 100 + page * 10 + 1 to 4), in
		/// rising order.
		/// </summary>
		public List<int> GetPicListOfPage(int pageId)
		{
			List<int> result = new List<int>();
			foreach (int picId in _puzzlePics)
			{
				if (picId / 10 == pageId && picId % 10 >= 1 && picId % 10 <= PUZZLE_PICS_PER_PAGE)
				{
					result.Add(picId);
				}
			}
			result.Sort();
			return result;
		}

		public void AddPuzzlePic(int picId)
		{
			if (!_puzzlePics.Contains(picId))
			{
				_puzzlePics.Add(picId);
			}
		}

		public bool IsGetPuzzlePic(int picId)
		{
			return _puzzlePics.Contains(picId);
		}

		public bool IsGetPuzzlePic(int book, int page, int index)
		{
			return IsGetPuzzlePic(book * 100 + page * 10 + index);
		}

		/// <summary>
		/// Whether a picture of the book is still marked new.
		/// </summary>
		public bool HasNewOfBook(int bookId)
		{
			foreach (int id in _puzzleNew)
			{
				if (IsPicId(id) && id / 100 == bookId)
				{
					return true;
				}
			}
			return false;
		}

		public bool HasNewOfPage(int pageId)
		{
			foreach (int id in _puzzleNew)
			{
				if (IsPicId(id) && id / 10 == pageId)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// id is a picture, a cleared page (2000 + pageId) or a cleared book (1000 + book).
		/// </summary>
		public bool HasPuzzleNew(int id)
		{
			return _puzzleNew.Contains(id);
		}

		public void AddPuzzleNew(int id)
		{
			if (!_puzzleNew.Contains(id))
			{
				_puzzleNew.Add(id);
			}
			hasPuzzleNew = true;
		}

		public void RemovePuzzleNew(int picId)
		{
			_puzzleNew.Remove(picId);
			hasPuzzleNew = _puzzleNew.Count > 0;
		}

		/// <summary>
		/// An award not yet taken: 2000 + pageId for a page, 1000 + book for a book.
		/// </summary>
		public void AddPuzzleAward(int id)
		{
			if (!_puzzleAwards.Contains(id))
			{
				_puzzleAwards.Add(id);
			}
		}

		public bool HasPuzzleAward(int id)
		{
			return _puzzleAwards.Contains(id);
		}

		public void RemovePuzzleAward(int id)
		{
			_puzzleAwards.Remove(id);
		}

		/// <summary>
		/// Saves the puzzle ids still marked new in the player prefs (they stay on the device).
		/// </summary>
		public void SavePlayerPrefs()
		{
			PlayerPrefs.SetString(PUZZLE_NEW_PREF, string.Join("|", _puzzleNew));
		}

		private void LoadPlayerPrefs()
		{
			_puzzleNew.Clear();
			string saved = PlayerPrefs.GetString(PUZZLE_NEW_PREF, string.Empty);
			foreach (string part in saved.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int id;
				if (int.TryParse(part, out id) && !_puzzleNew.Contains(id))
				{
					_puzzleNew.Add(id);
				}
			}
			hasPuzzleNew = _puzzleNew.Count > 0;
		}

		private static bool IsPicId(int id)
		{
			return id > 0 && id < 1000;
		}

		#endregion

		#region Save data

		/// <summary>
		/// Takes another save (e.g. the server's copy) through the merge: the local data stays
		/// when it is marked merged and its saveVer is not older, else the other one is applied.
		/// Returns the data that won.
		/// </summary>
		public override JSONNode UpdateNetwork(JSONNode data)
		{
			JSONNode merged = base.UpdateNetwork(data);
			UpdateData(merged);
			return merged;
		}

		/// <summary>
		/// Reads the state that the device saved (ExportLocal), and the puzzle "new" marks from
		/// the player prefs.
		/// </summary>
		public void UpdateLocal(JSONNode data)
		{
			UpdateData(data);
			hasSound = data.GetBoolean("hasSound", hasSound);
			hasMusic = data.GetBoolean("hasMusic", hasMusic);
			hasFullLivesNotification = data.GetBoolean("hasFullLivesNotification", hasFullLivesNotification);
			hasReminderNotifications = data.GetBoolean("hasReminderNotifications", hasReminderNotifications);
			lastMatchAt = data.GetInt("lastMatchAt", lastMatchAt);
			LoadPlayerPrefs();
		}

		/// <summary>
		/// Reads the state that the server keeps (ExportToNetwork). A key the data lacks keeps
		/// its current value; a data object that cannot read its node is logged and the rest
		/// goes on.
		/// </summary>
		public void UpdateData(JSONNode data)
		{
			if (data == null)
			{
				return;
			}
			levelScores = data.GetIntList(LEVEL_SCORES, levelScores);
			_levelStars = data.GetIntList(LEVEL_STARS, _levelStars);
			ReadBoosts(data.GetDictionary(BOOSTS, null));

			userName = data.GetString("userName", userName);
			head = data.GetInt("head", head);
			isFirstVisit = data.GetBoolean("isFirstVisit", isFirstVisit);
			isFirstCurrencyDiscount = data.GetBoolean("isFirstCurrencyDiscount", isFirstCurrencyDiscount);
			hasCheckInDay = data.GetBoolean("hasCheckInDay", hasCheckInDay);
			checkInCount = data.GetInt("checkInCount", checkInCount);
			popupCheckInContinue = data.GetBoolean("popupCheckInContinue", popupCheckInContinue);
			friendPoint = data.GetInt("friendPoint", friendPoint);
			currencyFreeSum = data.GetInt("currencyFreeSum", currencyFreeSum);
			currencyBuySum = data.GetInt("currencyBuySum", currencyBuySum);
			coinFreeSum = data.GetInt("coinFreeSum", coinFreeSum);
			coinBuySum = data.GetInt("coinBuySum", coinBuySum);
			lives = data.GetInt("lives", lives);
			nextLiveAt = data.GetInt("nextLiveAt", nextLiveAt);
			recieve_heart = data.GetInt("recieve_heart", recieve_heart);
			energy = data.GetInt("energy", energy);
			nextEnergyAt = data.GetInt("nextEnergyAt", nextEnergyAt);
			hasReceivedInitialCurrency = data.GetBoolean("hasReceivedInitialCurrency", hasReceivedInitialCurrency);
			hasReceivedInitialExtraEnergy = data.GetBoolean("hasReceivedInitialExtraEnergy", hasReceivedInitialExtraEnergy);
			_tutorials = ReadStringList(data, "tutorials", _tutorials);
			max_lock_level = data.GetInt("max_lock_level", max_lock_level);
			friend_send_cd = ReadStringDictionary(data, "friend_send_cd", friend_send_cd);
			friend_request_cd = ReadStringDictionary(data, "friend_request_cd", friend_request_cd);
			localMail = ReadStringList(data, "localMail", localMail);
			reviveTimes = data.GetInt("reviveTimes", reviveTimes);
			storyPlayedData = ReadStringList(data, "storyPlayedData", storyPlayedData);
			currentMapStartLevel = data.GetInt("currentMapStartLevel", currentMapStartLevel);
			saveVer = data.GetLong(SAVE_VER, saveVer);
			isMergered = data.GetBoolean(IS_MERGER, isMergered);
			hasLoginFacebook = data.GetBoolean("hasLoginFacebook", hasLoginFacebook);
			_giftHeads = data.GetIntList("giftHeads", _giftHeads);
			_invited = data.GetBoolean("invited", _invited);
			_puzzlePics = data.GetIntList("puzzlePics", _puzzlePics);
			_puzzleAwards = data.GetIntList("puzzleAwards", _puzzleAwards);

			TryUpdate(data, "avatarData", node => avatarData.Update(node));
			TryUpdate(data, "bagpack", node => bagpack.Update(node));
			TryUpdate(data, "gachaData", node => gachaData.Update(node));
			TryUpdate(data, "missionData", node => missionData.Update(node));
			TryUpdate(data, "myPageData", node => myPageData.Update(node));
			TryUpdate(data, "inviteReward", node => inviteReward.Update(node));
			TryUpdate(data, "miniLevelData", node => miniLevelData.Update(node));

			showCurrency = currency;
			showCoin = coin;
		}

		public JSONNode ExportLocal()
		{
			JSONNode result = ExportToNetwork();
			result.Add("hasSound", hasSound);
			result.Add("hasMusic", hasMusic);
			result.Add("hasFullLivesNotification", hasFullLivesNotification);
			result.Add("hasReminderNotifications", hasReminderNotifications);
			result.Add("lastMatchAt", lastMatchAt);
			return result;
		}

		public override JSONNode ExportToNetwork()
		{
			JSONNode result = base.ExportToNetwork();
			result.Add(LEVEL_STARS, _levelStars);
			result.Add(BOOSTS, ExportBoosts());

			result.Add("userName", userName);
			result.Add("head", head);
			result.Add("isFirstVisit", isFirstVisit);
			result.Add("isFirstCurrencyDiscount", isFirstCurrencyDiscount);
			result.Add("hasCheckInDay", hasCheckInDay);
			result.Add("checkInCount", checkInCount);
			result.Add("popupCheckInContinue", popupCheckInContinue);
			result.Add("friendPoint", friendPoint);
			result.Add("currencyFreeSum", currencyFreeSum);
			result.Add("currencyBuySum", currencyBuySum);
			result.Add("coinFreeSum", coinFreeSum);
			result.Add("coinBuySum", coinBuySum);
			result.Add("lives", lives);
			result.Add("nextLiveAt", nextLiveAt);
			result.Add("recieve_heart", recieve_heart);
			result.Add("energy", energy);
			result.Add("nextEnergyAt", nextEnergyAt);
			result.Add("hasReceivedInitialCurrency", hasReceivedInitialCurrency);
			result.Add("hasReceivedInitialExtraEnergy", hasReceivedInitialExtraEnergy);
			result.Add("tutorials", _tutorials);
			result.Add("max_lock_level", max_lock_level);
			result.Add("friend_send_cd", friend_send_cd);
			result.Add("friend_request_cd", friend_request_cd);
			result.Add("localMail", localMail);
			result.Add("reviveTimes", reviveTimes);
			result.Add("storyPlayedData", storyPlayedData);
			result.Add("currentMapStartLevel", currentMapStartLevel);
			result.Add(SAVE_VER, saveVer);
			result.Add(IS_MERGER, isMergered);
			result.Add("hasLoginFacebook", hasLoginFacebook);
			result.Add("giftHeads", _giftHeads);
			result.Add("invited", _invited);
			result.Add("puzzlePics", _puzzlePics);
			result.Add("puzzleAwards", _puzzleAwards);

			result.Add("avatarData", avatarData.Export());
			result.Add("bagpack", bagpack.Export());
			result.Add("gachaData", gachaData.Export());
			result.Add("missionData", missionData.Export());
			result.Add("myPageData", myPageData.Export());
			result.Add("inviteReward", inviteReward.Export());
			result.Add("miniLevelData", miniLevelData.Export());
			return result;
		}

		/// <summary>
		/// Keyed by the boost's name: { "TileClear": { "amount": 2, "amountPurchased": 1 } }.
		/// </summary>
		private Dictionary<string, IDictionary<string, int>> ExportBoosts()
		{
			Dictionary<string, IDictionary<string, int>> result = new Dictionary<string, IDictionary<string, int>>();
			foreach (KeyValuePair<BoostType, BoostData> pair in _boosts)
			{
				result[pair.Key.ToString()] = pair.Value.Export();
			}
			return result;
		}

		/// <summary>
		/// Keys are boost names or numbers; unknown ones are left out.
		/// </summary>
		private void ReadBoosts(JSONObject data)
		{
			if (data == null)
			{
				return;
			}
			foreach (KeyValuePair<string, JSONNode> pair in data)
			{
				BoostType type;
				if (!Enum.TryParse<BoostType>(pair.Key, true, out type))
				{
					continue;
				}
				BoostData boost;
				if (!_boosts.TryGetValue(type, out boost))
				{
					boost = new BoostData();
					_boosts[type] = boost;
				}
				boost.Update(pair.Value);
			}
		}

		/// <summary>
		/// Hands the data object its own node (data[key]); without one it keeps its state.
		/// </summary>
		private static void TryUpdate(JSONNode data, string key, Action<JSONNode> update)
		{
			JSONObject node = data.GetDictionary(key, null);
			if (node == null)
			{
				return;
			}
			try
			{
				update(node);
			}
			catch (Exception e)
			{
				Log.Error("USER : could not read " + key, e.Message);
			}
		}

		private static List<string> ReadStringList(JSONNode data, string key, List<string> current)
		{
			JSONArray array = data.GetCollection(key, null);
			if (array == null)
			{
				return current;
			}
			List<string> result = new List<string>();
			foreach (JSONNode node in array)
			{
				result.Add(node.AsString(string.Empty));
			}
			return result;
		}

		private static Dictionary<string, string> ReadStringDictionary(JSONNode data, string key, Dictionary<string, string> current)
		{
			JSONObject obj = data.GetDictionary(key, null);
			if (obj == null)
			{
				return current;
			}
			Dictionary<string, string> result = new Dictionary<string, string>();
			foreach (KeyValuePair<string, JSONNode> pair in obj)
			{
				result[pair.Key] = pair.Value.AsString(string.Empty);
			}
			return result;
		}

		#endregion
	}
}
