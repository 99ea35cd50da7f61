/*
 * Declares the shared message popup. Callers set its confirm, cancel, description, title and icon
 * strings plus num and state, then call ShowMessage or HideMessage and listen for OnClose and
 * OnConfirm.
 */
using System;
using UnityEngine;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	public interface ICommonView : IWireableView
	{
		event Action OnClose;
		event Action OnConfirm;


		string confirmStr{ get; set;}
		string cancelStr { get; set;}

		string descStr{ get; set;}
		string titleStr{ get; set;}
		string iconStr{ get; set;}

        int num { get; set;}
		
		int state{ get; set;}

		void ShowMessage();
		void HideMessage();
	}
}
