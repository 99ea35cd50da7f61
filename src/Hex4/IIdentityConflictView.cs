/*
 * Declares the identity conflict dialog. It shows a conflict, a first verification or a wait view,
 * hides them, and takes texts for each choice. It raises one event per choice: keeping the current
 * id, or taking the new one in the ow_server, ow_client or frist_login case.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IIdentityConflictView : IMediatableView
	{
		event Action chooseCurrentId;
		event Action chooseNewId_ow_server;
		event Action chooseNewId_ow_client;
		event Action chooseNewId_frist_login;

		string titleText { set; }
		string infoText { set; }

		string chooseNewText_C2S { set; }
		string chooseNewText_S2C { set; }
		string continueWithOldText { set; }

		void Hide ();
		void ShowConflict();
		void ShowFirstVerifide();
		void ShowWaitView();
		void HideWaitView();
	}
}
