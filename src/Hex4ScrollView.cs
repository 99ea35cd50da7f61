/*
 * Scroll view that, every frame and in edit mode too, switches its direct children on or off
 * depending on whether they overlap the visible horizontal range. When any child changes state, it
 * marks the scroll bounds for recalculation.
 */
using UnityEngine;

[RequireComponent(typeof (UIPanel))]
[ExecuteInEditMode]
public class Hex4ScrollView : UIScrollView {

  // How far past the edge of the scroll panel's view should the list items be deactivated
  public float activationThreshold = 0.0f;

  void Update() {
    UpdateActivePieces();
  }

  void UpdateActivePieces() {
    float panelWidth = GetComponent<UIPanel>().width;
    // The visible range in child space is the negated scroll offset plus or minus half the panel
    // width and the threshold. With offset -500, width 400 and threshold 0, the range is 300 to
    // 700, so a child at 250 with width 80 (right edge 290) is switched off.
    float viewMaxX = -transform.localPosition.x + panelWidth / 2 + activationThreshold;
    float viewMinX = -transform.localPosition.x - panelWidth / 2 - activationThreshold;

    bool changed = false;
    for (int i = 0, imax = transform.childCount; i < imax; ++i) {
      GameObject go = transform.GetChild(i).gameObject;              
      UIWidget w = go.GetComponent<UIWidget>();
      float halfWidth = w != null ? w.width / 2 : 0;
      
      float posX = go.transform.localPosition.x;

      // item outside the visible area
      if (posX + halfWidth < viewMinX || posX - halfWidth > viewMaxX) {
        if (go.activeSelf) {
          NGUITools.SetActive(go, false);
          changed = true;
        }
      }
      else if (!go.activeSelf) {
        NGUITools.SetActive(go, true);
        changed = true;
      }
    }

    if (changed) {
      // Active children changed, so the inherited scroll bounds are marked for recalculation.
      mCalculatedBounds = false;
    }
  }
}
