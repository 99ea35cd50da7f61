using System;

namespace Alsanor.Hex4 {
  /// <summary>
  /// Help popup view. Texts are stored first and copied to the labels in Refresh; declineLabel is
  /// optional.
  /// </summary>
  public class HelpView : WireableView, IHelpView {
    public UILabel titleLabel;
    public UILabel captionLabel;
    public UILabel declineLabel;
    public UIWidget friendImage;
    public UIWidget friendImageEnergy;

    public event Action onClose;

    public string titleText {
      private get;
      set;
    }

    public string captionText {
      private get;
      set;
    }

    public string declineText {
      private get;
      set;
    }

    public override void Refresh() {
      titleLabel.text = titleText;
      captionLabel.text = captionText;
      if(declineLabel != null) {
        declineLabel.text = declineText;
      }
    }

    public void OnClose() {
      if(onClose != null) {
        onClose();
      }
    }

    /// <summary>
    /// Exactly one of the two images is active: the energy image when vis is true, the plain one
    /// otherwise.
    /// </summary>
    public void ShowEnergyImage(bool vis) {
      NGUITools.SetActive(friendImage.gameObject, !vis);
      NGUITools.SetActive(friendImageEnergy.gameObject, vis);
    }
  }
}
