/*
 * Shows the alternative intro screen. Refresh finds the scene's tagged intro animation, or
 * instantiates it from Resources, and subscribes to its finish event. A start tap disables input
 * and buttons and plays the animation. When the animation finishes, the view raises
 * onAnimationFinished, unhooks and destroys the animation, and unloads unused assets half a second
 * later.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class IntroNewView : WireableView, IIntroNewView
    {

        public UILabel startButtonLabel;
        public UILabel loginIncentiveLabel;
        public UILabel loginButtonLabel;
        public ConnectButtonView connectButton;
        public GameObject buttons;

        private GameObject _introAnimation;
        private IntroAnimatorView _animatorView;
        /// <summary>
        /// Guards OnStart against repeated taps. It is false from the first accepted tap until the
        /// animation finishes or the view is refreshed.
        /// </summary>
        private bool _acceptInput;

        public event System.Action onStart;
        public event System.Action onEdit;
        public event System.Action onAnimationFinished;

        public string startButtonText
        {
            set
            {
                startButtonLabel.text = value;
            }
        }

        public string loginIncentiveText
        {
            set
            {
                loginIncentiveLabel.text = value;
            }
        }

        public string facebookLoginText
        {
            set
            {
                loginButtonLabel.text = value;
            }
        }

        public override void Refresh()
        {
            EnsureIntroView();

            NGUITools.SetActive(gameObject, true);
            _acceptInput = true;

            // Activate buttons
            SetButtonsActive(true);
        }

        /// <summary>
        /// A scene object tagged IntroAnimation is reused when present. Otherwise the prefab is
        /// loaded and instantiated. The animator found in its children is subscribed to on every
        /// call.
        /// </summary>
        void EnsureIntroView()
        {
            _introAnimation = GameObject.FindGameObjectWithTag("IntroAnimation");
            if (_introAnimation == null)
            {
                Object introAnimationPrefab = Resources.Load("Prefabs/Intro/IntroAnimation");
                _introAnimation = Instantiate(introAnimationPrefab) as GameObject;
                _introAnimation.SetActive(true);
            }

            // Get Intro Animator and Hook up delegates
            _animatorView = _introAnimation.GetComponentInChildren<IntroAnimatorView>();
            _animatorView.onAnimationFinished += OnAnimationFinished;
        }

        public override void Remove()
        {
            _acceptInput = true;

            // Disable buttons before transitioning
            SetButtonsActive(false);

            if (_introAnimation != null)
                _introAnimation.SetActive(false);

            NGUITools.SetActive(gameObject, false);
        }

        public void OnStart()
        {
            // Only the first tap after Refresh is accepted. Buttons are hidden and the animation
            // started before listeners hear onStart.
            if (_acceptInput)
            {
                _acceptInput = false;

                // Disable buttons in the transition phase
                SetButtonsActive(false);
                _animatorView.StartAnimation();

                onStart();
            }
        }

        /// <summary>
        /// The event is forwarded first. Then the view drops its animator subscription and destroys
        /// the animation object, so the next Refresh has to find or create a fresh one.
        /// </summary>
        void OnAnimationFinished()
        {
            if (onAnimationFinished != null)
            {
                onAnimationFinished();
            }

            _acceptInput = true;
            if (_animatorView != null)
            {
                _animatorView.onAnimationFinished -= OnAnimationFinished;
                _animatorView = null;
            }

            if (_introAnimation != null)
            {
                Destroy(_introAnimation);
                _introAnimation = null;
            }

            // Cleanup runs 0.5 seconds later, giving the Destroy call time to take effect before
            // unused assets are unloaded.
            Invoke("Cleanup", 0.5f);
        }

        void Cleanup()
        {
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Button visibility is driven through the "active" parameter on the buttons' Animator
        /// rather than by toggling the GameObject.
        /// </summary>
        void SetButtonsActive(bool active)
        {
            Animator animator = buttons.GetComponent<Animator>();
            animator.SetBool("active", active);
        }

        public void SetLoginIncentiveTextAction(bool isActive)
        {
            loginIncentiveLabel.gameObject.SetActive(isActive);
        }
    }
}
