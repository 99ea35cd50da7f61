/*
 * Migration step that carries a version number and changes the given ISbsData.
 */
using Alsanor.Services.Core.Data;

namespace Alsanor.Hex4 {
    public interface IMigration {
        int version { get; set; }
        void Migrate (ISbsData sbsData);
    }
}
