/*
 * Contract for a store of string data keyed by path, with an ETag kept per path, plus lookup,
 * removal and clearing of everything.
 */
namespace Alsanor.CoreServices.Utilities.RequestCache {

    public interface IStorageStrategy {

        void Store(string path, string data, string etag);

        bool HasValue(string path);

        void RemoveValue(string path);

        string GetValue(string path);

        void SetEtagForPath(string path, string eTag);

        string GetEtagForPath(string path);

        void Clear();
    }
}
