using System.IO;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The app's root view in the Main scene: its Awake builds the AppContext (ContextView), which
	/// finds the services on the object tagged "Services", loads the user and, once the first data
	/// sync is done, starts the app (InitApp mediates this view through AppMediator). The scene
	/// hands it its sub views: the background, the uGUI animation layer and the gacha debug panel
	/// (each may be left empty). As a root view it holds the screens of type GameObject ("Game").
	/// </summary>
	public class AppView : ContextView, IAppView
	{
		public BackgroundView appBackgroundView;
		public IMediatableView backgroundView
		{
			get{ return appBackgroundView; }
		}

		public UIAnimationView_UGUI uiAnimationView_ugui;
		public IMediatableView uiAnimation_ugui
		{
			get{ return uiAnimationView_ugui; }
		}

		public GachaDebugView appGachaDebugView;
		public IGachaDebugView gachaDebugView
		{
			get{ return appGachaDebugView; }
		}

		public override IHex4Context GetContext()
		{
			return new AppContext(this);
		}

		public override void ContextStarted()
		{
		}

		/// <summary>
		/// The app got through its start: the crash guard's marker that LoadingHandler leaves at
		/// launch is removed, so the next launch does not start in safe mode.
		/// </summary>
		public void AppStarted()
		{
			string safeFile = Path.Combine(Application.persistentDataPath, AppConstants.SAFE_STARTUP_FILE_NAME);
			if (File.Exists(safeFile))
			{
				File.Delete(safeFile);
			}
		}
	}
}
