using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// A panel whose content follows the Facebook login: the friends' scores (the highscore view)
	/// while logged in, the connect prompt otherwise. The content is made from its prefab inside
	/// contentRoot when the state calls for the other one, and the old one is removed; the title
	/// above it can be hidden.
	/// </summary>
	public class FacebookContainerView : MediatableView, IFacebookContainerView
	{
		public GameObject contentRoot;
		public GameObject title;
		public string loggedInPrefab = PrefabAssetPath.HIGHSCORE_VIEW;
		public string loggedOutPrefab = PrefabAssetPath.CONNECT_VIEW;

		private IMediatableView _subView;
		private string _subViewPrefab;

		public IMediatableView subView
		{
			get { return _subView; }
		}

		/// <summary>
		/// True when the content was replaced, so the new sub view needs its mediators.
		/// </summary>
		public bool FacebookStatusChanged(FacebookState state)
		{
			string prefab = state == FacebookState.LoggedIn ? loggedInPrefab : loggedOutPrefab;
			if (prefab == _subViewPrefab)
			{
				return false;
			}
			if (_subView != null)
			{
				_subView.Remove();
				_subView = null;
			}
			_subViewPrefab = prefab;
			_subView = ViewUtilitites.CreateSubView(prefab, contentRoot != null ? contentRoot : gameObject);
			return true;
		}

		public void SetTitleVisbility(bool visible)
		{
			NGUITools.SetActive(title, visible);
		}
	}
}
