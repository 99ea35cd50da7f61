/*
 * Exposes three labels through write-only text properties that the mediator sets, and raises
 * onUpdate whenever OnUpdate is called.
 */
using System;

namespace Alsanor.Hex4
{
    public class UpdateView : WireableView, IUpdateView
    {
        public UILabel titleLabel;
        public UILabel updateLabel;
        public UILabel captionLabel;

        #region IUpdateView implementation

        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers does nothing.
        /// </summary>
        public event Action onUpdate = () => { };

        public string titleText
        {
            set { titleLabel.text = value; }
        }

        public string updateText
        {
            set { updateLabel.text = value; }
        }

        public string captionText
        {
            set { captionLabel.text = value; }
        }

        #endregion

        public void OnUpdate()
        {
            if(onUpdate != null)
                onUpdate();
        }
    }
}
