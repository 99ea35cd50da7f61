/*
 * Holds theme records and looks one up either by level number or by theme ID.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    public interface IThemeLevelList : IUpdateable
    {
        List<IThemeLevel> themeLevels { get; }

        IThemeLevel getThemeByLevel(int level);

        IThemeLevel getThemeByID(int id);
    }
}
