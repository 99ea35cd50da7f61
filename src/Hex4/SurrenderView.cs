/*
 * Passive view for the surrender popup. The mediator writes texts through write-only properties,
 * and Refresh copies them into the labels. OnRetry and OnClose raise their events only when a
 * handler is subscribed.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class SurrenderView : WireableView, ISurrenderView
    {
        public UILabel title;
        public UILabel bubble;
        public UILabel main;
        public UILabel button;

        public event Action onRetry;

        public event Action onQuit;

        public string objectivesDescriptionText { private get; set; }

        public string titleText { private get; set; }

        public string bubbleText { private get; set; }

        public string mainText { private get; set; }

        public string buttonText { private get; set; }

        /// <summary>
        /// The labels change only when Refresh runs. Assigning a text property alone does not
        /// update what is displayed.
        /// </summary>
        public override void Refresh()
        {
            title.text = titleText;
            bubble.text = bubbleText;
            main.text = mainText;
            button.text = buttonText;
        }

        /// <summary>
        /// Public parameterless handler for the retry action. It forwards to the mediator through
        /// onRetry.
        /// </summary>
        public void OnRetry()
        {
            if (onRetry != null)
            {
                onRetry();
            }
        }

        public void OnClose()
        {
            if (onQuit != null)
            {
                onQuit();
            }
        }
    }
}
