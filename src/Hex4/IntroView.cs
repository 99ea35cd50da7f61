/*
 * Shows the intro screen's start, first-login and social-login controls. Refresh fast-forwards any
 * intro animation, clears both text inputs, and shows either the first-login panel or the main
 * buttons depending on isFirstVisit. A start, whether tapped or triggered through StartGame, is
 * accepted once per refresh: it destroys the intro animation, cleans up the loading handler, hides
 * the buttons and raises onStart.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class IntroView : WireableView, IIntroView
    {
        public event System.Action onStart;
        public event System.Action onLoginGPGC;
        public event System.Action onFirstStart;

        public UIInput nameInput;
        public UIInput inviteCodeInput;

        public GameObject buttons;
        public GameObject firstLoginUI;

        public UIButton GCLoginBtn;

        private bool _acceptInput;

        public string name
        {
            get;
            set;
        }

        public string invitecode
        {
            get;
            set;
        }

        public bool isFirstVisit
        {
            get;
            set;
        }

        public bool isHelpVisible
        {
            set { }
        }



        public bool isGPGCLogin
        {
            set { }
        }

        /// <summary>
        /// Locks the UI for 0.6 seconds before raising onLoginGPGC, so the login request can't be
        /// sent twice in quick succession.
        /// </summary>
        public void OnGPGCLogin()
        {
            NGUIMask.CurrentInstance.LockUI(0.6f);
            onLoginGPGC();
        }

        public override void Refresh()
        {
            IntroAnimationController introAnimationController = GameObject.FindObjectOfType<IntroAnimationController>();
            if (introAnimationController != null)
                introAnimationController.PlayToEnd();

            nameInput.defaultText = "新しいすみっこ";
            nameInput.value = string.Empty;
            inviteCodeInput.defaultText = "※後でもご入力できます";
            inviteCodeInput.value = string.Empty;

            NGUITools.SetActive(gameObject, true);
            _acceptInput = true;

            // First visitors see only the first-login panel. Other players see the animated start
            // buttons.
            if (isFirstVisit)
            {
                firstLoginUI.SetActive(true);
            }
            else
            {
                firstLoginUI.SetActive(false);
                SetButtonsActive(true);
            }
        }

        /// <summary>
        /// Lets the mediator start the game without a tap. It goes through the same one-time guard
        /// as the button.
        /// </summary>
        public void StartGame()
        {
            OnStart();
        }

        public void OnStart()
        {
            // After the first accepted start, later calls do nothing until Refresh sets
            // _acceptInput back to true.
            if (_acceptInput)
            {
                _acceptInput = false;
                DestroyIntroAnimation();
                LoadingHandler.CurrentInstance.CleanUp();
                SetButtonsActive(false);
                onStart();
            }
        }

        void DestroyIntroAnimation()
        {
            GameObject introAnim = GameObject.FindGameObjectWithTag("IntroAnimation");
            if (introAnim != null)
            {
                Destroy(introAnim);
                introAnim = null;
            }
        }

        void SetButtonsActive(bool active)
        {
            // The buttons object is always activated first, so its Animator can run the transition
            // even when active is false.
            buttons.SetActive(true);
            Animator animator = buttons.GetComponent<Animator>();
            animator.SetBool("active", active);
        }

        /// <summary>
        /// The input values are captured before onFirstStart is raised through DelayInvoke 0.5
        /// seconds later.
        /// </summary>
        public void OnFirstStart()
        {
            name = nameInput.value;
            invitecode = inviteCodeInput.value;
            StartCoroutine(DelayInvoke(onFirstStart, 0.5f));
            Invoke("OnAnimationFinished", 0.5f);
        }

        public void ClearInput()
        {
            inviteCodeInput.value = string.Empty;
        }

        /// <summary>
        /// Passes the identifier to the script on the object tagged Helpshift. If either the object
        /// or its script is missing, nothing happens.
        /// </summary>
        public void AddHelpShift(string identifier)
        {
            GameObject obj = GameObject.FindGameObjectWithTag("Helpshift");
            if (obj != null)
            {
                HelpshiftExampleScript script = obj.GetComponent<HelpshiftExampleScript>();
                if (script != null)
                    script._Start(identifier);
            }
        }
		
    }
}
