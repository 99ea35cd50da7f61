/*
 * Animates a loading screen. Every 0.5 seconds Update advances a simulated progress value, pushes
 * it to the LoadingProgress bar and cycles a row of dots after a status text. Progress climbs
 * fast, then slower, then creeps and is capped at 98, so the bar never reaches 100 on its own.
 */
using UnityEngine;
using System;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class LoadingView : MonoBehaviour
    {
        const float TEXT_DISPLAY_DURATION = 1.8f;
        const float DOT_DISPLAY_DURATION = 0.5f;
        const int DOTS_MAX_AMOUNT = 3;

        float _nextTextSwitch = float.MaxValue;
        float _nextDotSwitch = float.MaxValue;

        string[] _loadingTexts = new string[]{
            "Loading User Data",
            "Initializing",
            "Initializing",
            "Initializing",
            "Initializing",
            "Initializing",
            "Initializing"
        };

        int _amountCurrentDots;
        string _currentDots = string.Empty;
        string _currentText = string.Empty;

        //静态节点
        //游戏加载进度组件
        public LoadingProgress progress;
        //文字标签
        public UILabel textLabel;

        void Awake()
        {
            _nextTextSwitch = Time.time;
            _nextDotSwitch = Time.time + DOT_DISPLAY_DURATION;
        }

        /// <summary>
        /// Simulated progress percentage, advanced only by Update.
        /// </summary>
        int i = 0;

        void Update()
        {

            // Fires once per DOT_DISPLAY_DURATION; Awake sets the first deadline half a second
            // after start.
            if (_nextDotSwitch < Time.time)
            {
                // Steps are 18 below 60, 8 below 90, then 2, giving 18, 36, 54, 72, 80, 88, 96,
                // 98; after that each step reaches 100 and is clamped back to 98.
                if (i < 60)
                {
                    i += 18;
                    progress.SetProgress(i);
                    _currentText = _loadingTexts[0];
                }
                else if (i < 90)
                {
                    i += 8;
                    progress.SetProgress(i);
                    _currentText = _loadingTexts[1];
                }
                else
                {
                    i += 2;
                    if (i >= 100)
                    {
                        i = 98;
                    }
                    progress.SetProgress(i);
                    _currentText = _loadingTexts[1];
                }

                SwitchDots();
                _nextDotSwitch = Time.time + DOT_DISPLAY_DURATION;
            }
        }

        /// <summary>
        /// Cycles the dot count 1, 2, 3, 0 and builds a leading space plus three characters, dots
        /// first and then spaces, so the text keeps the same length; e.g. count 2 gives " .. " and
        /// count 0 gives four spaces.
        /// </summary>
        void SwitchDots()
        {
            _amountCurrentDots++;
            _currentDots = " ";
            if (_amountCurrentDots > DOTS_MAX_AMOUNT)
                _amountCurrentDots = 0;

            for (int i = 0; i < DOTS_MAX_AMOUNT; i++)
            {
                if (i < _amountCurrentDots)
                    _currentDots += ".";
                else
                    _currentDots += " ";
            }

            UpdateLabel();
        }

        void SwitchText()
        {
            _currentText = _loadingTexts.Random();
            _amountCurrentDots = 0;
            _currentDots = "    ";

            UpdateLabel();
        }

        void UpdateLabel()
        {
            textLabel.text = _currentText + _currentDots;
        }
    }
}
