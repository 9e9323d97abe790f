// Stand-in for the engine's social interfaces (UnityEngine.SocialPlatforms): the user profile that
// the Google Play Games stand-in hands out.
namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }

        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
    }
}
