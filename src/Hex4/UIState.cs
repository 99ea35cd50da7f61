/*
 * Groups mutable state passed between UI screens into nested holders. The constructor creates each
 * holder once, and the private setters keep them from being replaced, so screens change or reset
 * them in place. WorldMap and UnlockLevel call Reset from their constructors, which keeps their
 * defaults in one place.
 */
using Alsanor.Services.Identity;

namespace Alsanor.Hex4
{
	public class UIState :IUIState
	{
		public WorldMap  worldMap { get; private set; }
		public GachaState gachaState { get; private set; }
		public AvatarState avatarState { get; private set; }
		public IdentityConflictState identityConflictState { get; private set; }
		public DefeatView           defeatViewState { get; private set; }
		public UnlockLevel 			unlockLevel       { get; private set; }
		public VictoryView   victoryView        { get; private set; }

		public UIState()
		{
			worldMap     = new WorldMap();
			gachaState   = new GachaState(); 
			avatarState  = new AvatarState();
			identityConflictState = new IdentityConflictState();
			defeatViewState       = new DefeatView();
			unlockLevel       = new UnlockLevel();
			victoryView   = new VictoryView();
		}

		public class WorldMap
		{
			public bool   autoStartNextLevel { get; set; }
			public int    animateLevelIndex  { get; set; }
			public int    retryLevel         { get; set; }
			public bool   unlockNewLevel     { get; set; }

			public WorldMap()
			{
				Reset();
			}

			public void Reset()
			{
				autoStartNextLevel = false;
				// -1 marks that there is no level to animate or retry.
				animateLevelIndex  = -1;
				retryLevel = -1;
				unlockNewLevel = false;
			}
		}

		public class GachaState
		{
			public int newItemID { get; set; }

			public GachaState()
			{
				newItemID = 0;
			}
		}

		public class AvatarState
		{
			public int getNewAvatarID{ get;set;}
			public int recommandAvatarID{ get;set;}
			public bool isCancel{ get; set;}

			public AvatarState()
			{
				getNewAvatarID = 0;
				recommandAvatarID = 0;
				// isCancel starts true, so the avatar state reads as cancelled until something
				// sets it to false.
				isCancel = true;
			}
		}

		public class IdentityConflictState
		{
			public IdentityConflict identityConflict { get; set; }

			public IdentityConflictState()
			{
				identityConflict = null;
			}
		}

		public class DefeatView
		{
			/// <summary>
			/// Starts at LossReasonId.None until a defeat sets a reason.
			/// </summary>
			public LossReasonId	lossReason;

			public DefeatView()
			{
				lossReason = LossReasonId.None;
			}
		}

		public class UnlockLevel
		{
			public int	currentUnlockLevel { get; set; }

			public UnlockLevel()
			{
				Reset();
			}

			public void Reset()
			{
				currentUnlockLevel = 0;
			}
		}
			
		public class VictoryView
		{
			public VictoryView()
			{
			}

			public void DefeatView()
			{
				Reset();
			}

			/// <summary>
			/// Zeroes every score field. The constructor does not call Reset, but C# already starts
			/// these fields at zero.
			/// </summary>
			public void Reset()
			{
				totalScore = 0;
				baseScore = 0;
				happinessScore = 0;
				buffScore = 0;
				totalStars = 0;
				happinessScoreUpRate = 0f;
			}

			public float happinessScoreUpRate;
			public int happinessScore;
			public int buffScore;
			public int baseScore;
			public int totalScore;
			public int totalStars;
		}
	}
}
