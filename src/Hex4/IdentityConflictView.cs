/*
 * Shows a full-screen identity-conflict prompt that can switch between a conflict panel, a
 * first-verified panel and a waiting panel, and turns button taps into events for whatever
 * subscribes. On Start the object is parked off-screen and hidden half a second later, so it sits
 * inactive until a Show method is called. Each Show method cancels pending delayed hides, returns
 * the object to the origin and leaves exactly one of the three panels active. The two button-label
 * setters also choose which of the two alternative buttons is visible, so whichever is set last
 * wins.
 */
using System.Collections;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class IdentityConflictView : Alsanor.Strange.Mediators.MediatableView, IIdentityConflictView
	{
		public GameObject chooseNewBtn_C2S;
		public GameObject continueWithOldBtn;
		public UILabel titleLabel;
		public UILabel infoLabel;
		public UILabel chooseNewLabel_C2S;
		public UILabel chooseNewLabel_S2C;
		public UILabel continueWithOldLabel;

        
		public GameObject conflictView;
        public GameObject firstVerifiedView;
        public GameObject waitView;

        private System.Action chooseCurrentIdHandler;
        public event System.Action chooseCurrentId
        {
            add { chooseCurrentIdHandler += value; }
            remove { chooseCurrentIdHandler -= value; }
        }

        private System.Action chooseNewIdOwServerHandler;
        public event System.Action chooseNewId_ow_server
        {
            add { chooseNewIdOwServerHandler += value; }
            remove { chooseNewIdOwServerHandler -= value; }
        }

        private System.Action chooseNewIdOwClientHandler;
        public event System.Action chooseNewId_ow_client
        {
            add { chooseNewIdOwClientHandler += value; }
            remove { chooseNewIdOwClientHandler -= value; }
        }

        private System.Action chooseNewIdFirstLoginHandler;
        public event System.Action chooseNewId_frist_login
        {
            add { chooseNewIdFirstLoginHandler += value; }
            remove { chooseNewIdFirstLoginHandler -= value; }
        }

		/// <summary>
		/// These setters write straight into the labels; the two below also swap button visibility.
		/// </summary>
		public string titleText { set { titleLabel.text = value; } }
		public string infoText { set { infoLabel.text = value; } }
        public string chooseCurrentText { set { } }

		/// <summary>
		/// Shows the choose-new button and hides continue-with-old; setting continueWithOldText
		/// afterwards reverses this.
		/// </summary>
		public string chooseNewText_C2S { set { 
				chooseNewLabel_C2S.text = value; 
				chooseNewBtn_C2S.SetActive(true);
				continueWithOldBtn.SetActive(false);
			} 
		}

		public string chooseNewText_S2C { set { chooseNewLabel_S2C.text = value; } }

		public string continueWithOldText { set { continueWithOldLabel.text = value; 
				chooseNewBtn_C2S.SetActive(false);
				continueWithOldBtn.SetActive(true);
			} 
		}

		/// <summary>
		/// Locks NGUI input for a second, when a mask exists, before raising the event so a second
		/// tap cannot fire during the transition.
		/// </summary>
		public void OnChooseCurrentId()
		{
			if(NGUIMask.CurrentInstance!=null)
			{
				NGUIMask.CurrentInstance.LockUI(1.0f);
			}

			chooseCurrentIdHandler();
		}

		public void OnChooseNewId_OW_Server()
		{
			if(NGUIMask.CurrentInstance!=null)
			{
				NGUIMask.CurrentInstance.LockUI(1.5f);
			}

			chooseNewIdOwServerHandler();
		}

		public void OnChooseNewId_OW_Client()
		{
			if(NGUIMask.CurrentInstance!=null)
			{
				NGUIMask.CurrentInstance.LockUI(1.5f);
			}

			chooseNewIdOwClientHandler();
		}

		/// <summary>
		/// Moving the object far off-screen keeps it out of sight until DelayHide deactivates it
		/// and puts it back at the origin.
		/// </summary>
		void Start()
		{
			gameObject.transform.localPosition = new Vector3(10000,0,0);
			StartCoroutine(DelayHide());
		}

		/// <summary>
		/// Both Start (0.5 s) and ShowWaitView (30 s) use this; StopAllCoroutines in the Show
		/// methods cancels a pending run, so a later Show is not hidden by an older timer.
		/// </summary>
		IEnumerator DelayHide(float delay=0.5f)
		{
			yield return new WaitForSeconds(delay);

			Hide();
			gameObject.transform.localPosition = Vector3.zero;
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

        public void ShowConflict()
        {
            gameObject.SetActive(true);
            StopAllCoroutines();
            gameObject.transform.localPosition = Vector3.zero;
            conflictView.gameObject.SetActive(true);
            firstVerifiedView.gameObject.SetActive(false);
            waitView.gameObject.SetActive(false);
        }

        public void ShowFirstVerifide()
        {
            gameObject.SetActive(true);
            StopAllCoroutines();
            gameObject.transform.localPosition = Vector3.zero;
            conflictView.gameObject.SetActive(false);
            firstVerifiedView.gameObject.SetActive(true);
            waitView.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the view before raising the event, so subscribers run with the view already
        /// inactive.
        /// </summary>
        public void FirstLogin()
        {
            if (NGUIMask.CurrentInstance != null)
            {
                NGUIMask.CurrentInstance.LockUI(0.3f);
            }

            Hide();
            chooseNewIdFirstLoginHandler();
        }

        /// <summary>
        /// The wait panel hides itself after 30 seconds unless HideWaitView or another Show call
        /// stops the timer first.
        /// </summary>
        public void ShowWaitView()
        {
            gameObject.SetActive(true);
            StopAllCoroutines();
            gameObject.transform.localPosition = Vector3.zero;
            conflictView.gameObject.SetActive(false);
            firstVerifiedView.gameObject.SetActive(false);
            waitView.gameObject.SetActive(true);

            StartCoroutine(DelayHide(30));
        }

        public void HideWaitView()
        {
            StopAllCoroutines();
            Hide();
        }
    }
}
