/*
 * Watches the device's screen orientation every frame and tells subscribers when it changes, and
 * separately locks the app's orientation at setup. Update reads Screen.orientation, or the
 * inspector's testOrientation when that is not Unknown, and compares it with the stored value. On
 * a difference it stores the new value first and then raises prepareOrientationChange followed by
 * orientationHasChanged. SetupScreenOrientation is static and works without an instance.
 */
using System;
using UnityEngine;

using Alsanor.Hex4;


namespace Alsanor.Hex4
{
    public class ScreenOrientationService : MonoBehaviour, IScreenOrientationService
    {
        /// <summary>
        /// Starts as a no-op delegate, so Update can invoke it without a null check even when
        /// nobody has subscribed.
        /// </summary>
        private Action<ScreenOrientation> _prepareOrientationChange = new Action<ScreenOrientation>((ScreenOrientation o) => { });
        public event Action<ScreenOrientation> prepareOrientationChange
        {
            add
            {
                _prepareOrientationChange += value;
            }
            remove
            {
                _prepareOrientationChange -= value;
            }
        }

        private Action<ScreenOrientation> _orientationHasChanged = new Action<ScreenOrientation>((ScreenOrientation o) => { });
        public event Action<ScreenOrientation> orientationHasChanged
        {
            add
            {
                _orientationHasChanged += value;
            }
            remove
            {
                _orientationHasChanged -= value;
            }
        }

        /// <summary>
        /// A public field, so Unity shows it in the inspector; any value other than Unknown
        /// replaces the device reading on every frame.
        /// </summary>
        public ScreenOrientation testOrientation;

        private ScreenOrientation _currentOrientation;
        public ScreenOrientation currentOrientation
        {
            get { return _currentOrientation; }
        }

        void Start()
        {
            // Seeding from the device means the first Update raises no events unless
            // testOrientation differs from it.
            _currentOrientation = Screen.orientation;
        }

        void Update()
        {
            ScreenOrientation newOrientation = Screen.orientation;

            if (testOrientation != ScreenOrientation.Unknown)
            {
                newOrientation = testOrientation;
            }

            if (newOrientation != _currentOrientation)
            {
                _currentOrientation = newOrientation;
                Log.Info("DEVICE ORIENTATION : SCREEN ORIENTATION CHANGED TO " + _currentOrientation);
                // Both events receive the already stored orientation, so handlers of either event
                // see the same value through currentOrientation.
                _prepareOrientationChange(_currentOrientation);
                _orientationHasChanged(_currentOrientation);
            }
        }

        public static void SetupScreenOrientation()
        {
            // With this flag false the screen is fixed to Portrait and all four autorotate
            // permissions are cleared; with it true it would be AutoRotation with all four
            // allowed.
            bool orientationEnabled = false;

            if (orientationEnabled)
            {
                Screen.orientation = ScreenOrientation.AutoRotation;
            }
            else
            {
                Screen.orientation = ScreenOrientation.Portrait;
            }

            Screen.autorotateToLandscapeLeft = orientationEnabled;
            Screen.autorotateToLandscapeRight = orientationEnabled;

            Screen.autorotateToPortrait = orientationEnabled;
            Screen.autorotateToPortraitUpsideDown = orientationEnabled;

            Log.Info("DEVICE ORIENTATION ENABLED = " + orientationEnabled);
        }
    }
}
