/*
 * A name-keyed storage contract for loading, saving, deleting and checking existence. Saving
 * accepts either raw contents with a format version or an SbsRichData.
 */
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Storage
{
    public interface ISbsStorage
    {
        SbsRichData Load(string name);
        void Save(string name, string contents, int format_version);
        void Save(string name, SbsRichData data);
        void Delete(string name);
        bool Exists(string name);
    }
}
