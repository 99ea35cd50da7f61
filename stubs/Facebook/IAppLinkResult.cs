// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the answer to an app-link request.
namespace Facebook.Unity
{
    public interface IAppLinkResult
    {
        string Url { get; }
        string TargetUrl { get; }
    }
}
