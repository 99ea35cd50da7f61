/*
 * Unity-side add-lives popup. The mediator writes strings through the properties, and Refresh
 * copies them into NGUI labels. Button callbacks raise the interface events.
 */
using System;
using Alsanor.Foundation;
using UnityEngine;

namespace Alsanor.Hex4 {
public class AddLivesView : WireableView, IAddLivesView {
  public UILabel titleLabel;
  public UILabel buyLivesTextLabel;
  public UILabel buyLivesButtonLabel;
  public UILabel refillLivesPriceLabel;
  public UILabel askFriendsTextLabel;
  public UILabel askFriendsButtonLabel;
  public UILabel nextLifeInTextLabel;
  public UILabel nextLifeTimeTextLabel;
  public UIButton buyLivesButton;

    public event Action onCancel;

    public event Action onBuyLives;

    public event Action onAskFriends;

  /// <summary>
  /// Private getters keep these as staged values that reach the labels only when Refresh runs.
  /// </summary>
  public string titleText {private get; set;}
  public string buyLivesText {private get; set;}
  public string buttonBuyLivesText {private get; set;}
  public string refillLivesPriceText {private get; set;}
  public string askFriendsText {private get; set;}
  public string buttonAskFriendsText {private get; set;}
  public string nextLifeInText {private get; set;}
  public string nextLifeTimeText {private get; set;}

  /// <summary>
  /// Unlike the text properties, this takes effect on the button immediately.
  /// </summary>
  public bool buyLivesEnabled
  {
    set
    {
      buyLivesButton.isEnabled = value;
    }
  }

  override public void Refresh() {
    titleLabel.text = titleText;
    buyLivesTextLabel.text = buyLivesText;
    buyLivesButtonLabel.text = buttonBuyLivesText;
    askFriendsTextLabel.text = askFriendsText;
    askFriendsButtonLabel.text = buttonAskFriendsText;
    nextLifeInTextLabel.text = nextLifeInText;
    nextLifeTimeTextLabel.text = nextLifeTimeText;
    refillLivesPriceLabel.text = refillLivesPriceText;
  }

    /// <summary>
    /// Raises the event without a null check, so each of these handlers needs a subscriber, such as
    /// the mediator's WireUp, before the button is pressed.
    /// </summary>
    public void OnCancel()
    {
        onCancel();
    }

    public void OnBuyLives()
    {
        onBuyLives();
    }

    public void OnAskFriends()
    {
        onAskFriends();
    }

}
}
