/*
 * Theme record refreshed from JSON through IUpdateable.Update; miniID is get-only, so callers can
 * edit that list but not replace it.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    public interface IThemeLevel : IUpdateable
    {
        int start_level { get; set; }

        int themeID { get; set; }

        string themeName { get; set; }

        string themeName_key { get; set; }

        List<int> miniID { get; }
    }
}
