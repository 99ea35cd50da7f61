/*
 * Lays a string out along a circular arc, one cloned label per character. A pivot child is placed
 * radius below this object, and each character sits on a circle of that radius around the pivot.
 * Each character advances the angle by an amount scaled by its width. The pivot is then turned
 * back by half the total so the text is centred.
 */
using UnityEngine;
using System;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class CurveLabel : MonoBehaviour {


        public UILabel wordUnit;
        public int depth = 21;
        public float radius = 1400;
        public float degree_JP = 2.6f;
        public float degree_EN = 3f;
        private string lang;

        private Vector3 GetCurvePosition (float index, float degree) {
            // Rotates (0, radius) about the back axis by index × degree, giving a point on the
            // circle around the pivot.
            Quaternion angle = Quaternion.AngleAxis (index * degree, Vector3.back);
            Vector3 vec = new Vector3 (0, (float)radius, 0);
            Vector3 point = angle * vec;
            return point;
        }

        private Quaternion GetCurveRotation (float index, float degree) {
            Quaternion angle = Quaternion.AngleAxis (index * degree, Vector3.back);
            return angle;
        }

        public void SetText (string txt) {

            // Clearing comes first, so a null or empty string leaves no text at all.
            NGUITools.DestroyChildren (transform);
            if(txt == null || txt.Length == 0) return;
            
            int length = txt.Length;
            string lang = Language.SystemLanguageISOCode( Application.systemLanguage );
            
            // Only the code "jp" selects degree_JP.
            float degree = (lang.Equals("jp")) ? degree_JP : degree_EN;

            // create empty
            GameObject pos = NGUITools.AddChild (gameObject, new GameObject ());
            pos.transform.localScale = Vector3.one;
            // With the pivot here, the first character at angle 0 lands on this object's origin.
            pos.transform.localPosition = new Vector3 (0, (float)-radius, 0);

            GameObject word;
            UILabel label;
            Quaternion r = Quaternion.identity;

            float radWordOffset = 0f;
            float lastWordOffset = 0;
            for (int i = 0; i < length; i++) {
                word = NGUITools.AddChild (pos, wordUnit.gameObject);
                label = word.GetComponent<UILabel> ();
                label.text = txt.Substring (i, 1);
                label.depth = depth;

                // curve props
                radWordOffset = degree * (label.width / 65f);
                // Index 1 makes the angle equal to lastWordOffset, the sum of all earlier
                // advances.
                word.transform.localPosition = GetCurvePosition (1f, lastWordOffset);
                word.transform.localRotation = GetCurveRotation (1f, lastWordOffset);
                r = word.transform.localRotation;
                lastWordOffset += radWordOffset;
            }
            // center
            pos.transform.localRotation = GetCurveRotation (-0.5f, lastWordOffset);
        }
    }
}
