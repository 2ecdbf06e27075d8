// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the active
// platform, set by the Play Games stand-in when it is activated, and its local user.
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}
	public interface ILocalUser
	{
		void Authenticate(System.Action<bool> callback);
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static UnityEngine.SocialPlatforms.ISocialPlatform Active { get; set; }
		public static UnityEngine.SocialPlatforms.ILocalUser localUser { get { return Active == null ? null : Active.localUser; } }
	}
}
