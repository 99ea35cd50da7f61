/*
 * Holds one forbidden-position row, keyed by animation and background ids, and turns its
 * '|'-separated "forbid" string into integers when asked.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {
    public class MP_Position_Forbidden : IUpdateable, IMP_Position_Forbidden
    {
        public int animationID {
            get;
            set;
        }
        public int bgID {
            get;
            set;
        }
        public string forbiddenPos {
            get;
            set;
        }

        List<int> postion;

        //IMP_Position_Forbidden
        public List<int> GetForbiddenPos ()
        {
            // The list is parsed once and cached. Pieces are trimmed and empty ones skipped, so "
            // 3|7||12 " gives [3, 7, 12]. A later Update does not reset the cache, and a
            // non-numeric piece makes int.Parse throw FormatException.
            if (postion == null) {
                postion = new List<int> ();
                string[] arr = forbiddenPos.Split ('|');

                for (int i = 0; i < arr.Length; i++) {
                    string str = arr [i];
                    str = str.Trim ();
                    if (str != string.Empty) {
                        postion.Add (int.Parse (str));
                    }
                }
            }

            return postion;
        }

        public MP_Position_Forbidden ()
        {
        }

        //IUpdateable
        public void Update (JSONNode data)
        {
            animationID = data.GetInt ("id", 0);
            bgID = data.GetInt ("bg", 0);
            forbiddenPos = data.GetString ("forbid");
        }
    }
}
